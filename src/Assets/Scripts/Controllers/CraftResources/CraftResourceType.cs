namespace Assets.Scripts.Controllers.CraftResources
{
    /// <summary>
    /// What a resource spawner gives; a tool mines the types in its MiningTypes.
    /// </summary>
    public enum CraftResourceType
    {
        Wood,
        Stone,
        MetalOre,
        SulfurOre,
        TitaniumOre,
        Sand,
        Clay,
        Fiber
    }
}
