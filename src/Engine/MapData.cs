namespace Unicorn.Engine
{
    /// <summary>
    /// A level's size, backdrop and time limit, stored beside its tiles as .umdat.
    /// </summary>
    public struct MapData
    {
        public int Layers;
        public int Width;
        public int Height;
        public int Background;
        public int Timer;
    }
}
