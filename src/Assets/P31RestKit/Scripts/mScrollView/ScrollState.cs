// What a ScrollView is doing.
public enum ScrollState { readyToScroll, toBottomPos, toPullPos, toInitPos, pullUpdating }
