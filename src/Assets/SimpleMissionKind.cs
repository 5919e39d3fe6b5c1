// What a SimpleMission asks the player to do.
public enum SimpleMissionKind { putBuilding, sendCharacter, plantVegetable, collectVegetable, evento, getObjects, findObject }
