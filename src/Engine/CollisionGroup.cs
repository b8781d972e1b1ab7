namespace Unicorn.Engine
{
    /// <summary>
    /// Physics collision groups; two geoms with the same non-zero group never collide.
    /// </summary>
    enum CollisionGroup
    {
        GirlGroup = 1,
        Hook2Group = 2
    }

    /// <summary>
    /// The same groups as the map objects see them: the girl and the rope segments share 1, the
    /// flying hook is 2 and only spike balls (4) touch the segments.
    /// </summary>
    enum EntityCollisionGroup
    {
        Unicorn = 1,
        Rope = 2,
        SpikeBall = 4,
        Wall = 6,
        FrostTile = 7
    }
}
