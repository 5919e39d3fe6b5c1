// The tree decoration: a tap makes it bounce with a particle, and finds it when a mission searches for it.
[System.Serializable]
public class BuildingDecor_arbol01 : Building
{
}
