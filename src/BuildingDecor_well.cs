// The well decoration: the camera zooms out while placing it; a tap on it does nothing.
[System.Serializable]
public class BuildingDecor_well : Building
{
}
