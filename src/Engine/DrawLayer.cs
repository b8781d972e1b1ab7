namespace Unicorn.Engine
{
    /// <summary>
    /// Tile map layers the editor paints: the terrain (also written to the solid layer 1), the
    /// backdrop layer and the object layer.
    /// </summary>
    enum DrawLayer
    {
        ForegroundTerrain = 0,
        BackgroundParallax = 1,
        ForegroundSpikes = 3
    }
}
