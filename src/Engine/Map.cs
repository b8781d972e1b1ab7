/*
 * Holds the current level as static state: a layered tile grid, its MapData, the map entities
 * spawned from special tiles and the static physics bodies built from obstruction tiles. Load
 * reads a level's data file and tile file from the title folder. Reset sizes the grid and swaps
 * the tile sets and backdrop when the background id changes. ResetObstructions then turns layer 1
 * into collision bodies and layer 3 into entities. Each frame, Update advances the backdrop and
 * entities, and Draw renders the layers in two passes so the player can be drawn between them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Storage;   
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Unicorn.Game;
using FarseerGames.FarseerPhysics;
using FarseerGames.FarseerPhysics.Dynamics;
using FarseerGames.FarseerPhysics.Collisions;

namespace Unicorn.Engine
{
    class Map
    {
        public static List<MapEntity> Entities = new List<MapEntity>();
        public static List<Body> MapBody = new List<Body>();
        
        /// <summary>
        /// Art size of a tile. Tiles sit on the smaller TileW2 x TileH2 grid, so neighbours overlap
        /// by 20 pixels on each axis, and obstruction bodies use this full size.
        /// </summary>
        public const int TileW = 84;
        public const int TileH = 80;
        public const int TileW2 = 64;
        public const int TileH2 = 60;
        public static Vector2 StartPoint = new Vector2(200, 0);

        public static MapData Data;

        /// <summary>
        /// Data from before the last Load. Reset compares its background id to skip reloading tile
        /// sets and backdrop when the id is unchanged.
        /// </summary>
        MapData PreviousData;
        public static int[, ,] TileMap;
        public static ObstructionSet Obs;

        Background BG;

        Camera2D Camera;
        ContentManager Content;
        public static PhysicsSimulator Sim;

        public static int World = 0, Level = 0,Timer=0;
        public static bool ResetEntities = false,NoMusic=false;

        public void Initialize(ContentManager content, Camera2D camera, PhysicsSimulator sim, int layers, int width, int height)
        {
            Data.Layers = layers;
            Data.Width = width;
            Data.Height = height;
            // -1 matches no case in Reset's switch, so no scene tile set or backdrop is picked
            // until Load brings a level's own id.
            Data.Background = -1;
            Camera = camera;
            Content = content;
            
            Obs = new ObstructionSet();
            Sim = sim;

            Reset();
            
        }
        public Tileset TileSet = new Tileset();
        public Tileset TileSet2 = new Tileset();
        public Tileset TileSet3 = new Tileset();

        public void Reset()
        {
            // Allocates a fresh all-zero grid on every call. Load relies on this and reads tiles
            // only after Reset.
            TileMap = new int[Data.Layers, Data.Width, Data.Height];

            if (PreviousData.Background != Data.Background)
            {
                // The shared game-tile set used for layer 3 is reloaded on any background change.
                TileSet3.Load(Content, "levels\\gametiles");
                switch (Data.Background)
                {
                    case 0:
                        Obs.LoadObs(0);
                        TileSet.Load(Content, "levels\\windmill\\windmill_tiles");
                        TileSet2.Load(Content, "levels\\windmill\\windmill_overlays");
                        BG = new WindMillVillage();
                        BG.Initialize(Content, Camera, this);
                        break;
                    case 1:
                        Obs.LoadObs(1);
                        TileSet.Load(Content, "levels\\mountain\\rr_mountain_tiles");
                        TileSet2.Load(Content, "levels\\mountain\\rr_mountain_overlays");
                        BG = new RiverMountain();
                        BG.Initialize(Content, Camera, this);
                        break;
                    case 2:
                        Obs.LoadObs(2);
                        TileSet.Load(Content, "levels\\cave\\cave_tiles");
                        TileSet2.Load(Content, "levels\\cave\\cave_overlay");
                        BG = new CrystalCave();
                        BG.Initialize(Content, Camera, this);
                        break;
                    case 3:
                        Obs.LoadObs(3);
                        TileSet.Load(Content, "levels\\snow\\snow_tiles");
                        TileSet2.Load(Content, "levels\\snow\\snow_overlay");
                        BG = new SnowDesert();
                        BG.Initialize(Content, Camera, this);
                        break;
                    case 4:
                        Obs.LoadObs(4);
                        TileSet.Load(Content, "levels\\mushroom\\rainforest_tiles");
                        TileSet2.Load(Content, "levels\\mushroom\\rainforest_overlay");
                        BG = new MushroomRainForest();
                        BG.Initialize(Content, Camera, this);
                        break;
                    // Id 5 has its own sky tiles but reuses obstruction set 0 and the windmill
                    // backdrop.
                    case 5:
                        Obs.LoadObs(0);
                        TileSet.Load(Content, "levels\\sky\\twlight_sky_tiles");
                        TileSet2.Load(Content, "levels\\sky\\twlight_sky_overlay");
                        BG = new WindMillVillage();
                        BG.Initialize(Content, Camera, this);
                        break;
                }
            }

        }
    

        /// <summary>
        /// Pass 0 draws the backdrop through its own batch, then layers 1, 3 and 0 plus the map
        /// entities. Pass 1 draws only layer 2, which SceneManager issues after the player so that
        /// layer covers the player.
        /// </summary>
        public void Draw(int pass, SpriteBatch Batch, SpriteBatch BGBatch, SpriteBatch Overlay)
        {
            if(pass==0)
            BG.Draw(BGBatch, Overlay);

            if (pass == 0)
            {
                RenderLayer(1, Batch);
                RenderLayer(3, Batch);
                RenderLayer(0, Batch);
            }
            if(pass==1)
                RenderLayer(2, Batch);
        }
        public void RenderLayer(int L,SpriteBatch Batch)
        {
                Vector2 P;
                //Bounds on waht to draw
                int left = (int)Camera.VisibleArea.X - 100;
                // Visible window plus a 100-pixel margin. For example, VisibleArea.X 1000 gives
                // left 900 and columns 14 to 37 (24 columns, 1536 pixels); rows span 16. Negative
                // indices are clamped to 0 below, and cells past the map are skipped by the bounds
                // test.
                int firstColumn = left / TileW2;
                int top = (int)Camera.VisibleArea.Y - 100;
                int firstRow = top / TileH2;
                int lastColumn = (firstColumn + 23);
            int i;
                int lastRow = (firstRow + 15);
            int j;
                if (lastColumn < 0) 
                    lastColumn = 0; 
                if (firstColumn < 0)     
                    firstColumn = 0;
                if (lastRow < 0) 
                    lastRow = 0; 
                if (firstRow < 0)   
                    firstRow = 0;
                // Walks from the last column and row back to the first, so tiles nearer the
                // top-left are drawn later and cover the overlapping edges of their neighbours.
                for (i = lastColumn; i >= firstColumn; i--)
                {
                    for (j = lastRow; j >= firstRow; j--)
                    {
                        //Position of tile
                        P = new Vector2((i * TileW2), (j * TileH2));
                        //Make sure tile is still on screen
                        if (i < Data.Width & j < Data.Height && i >= 0 && j >= 0)
                        {
                            //Draw the tile
                            if (L == 2)
                                TileSet2.DrawTile(Batch, P, TileMap[L, i, j]);
                            if (L == 3)
                                TileSet3.DrawTile(Batch, P, TileMap[L, i, j]);
                            if (L != 2 & L != 3)
                                TileSet.DrawTile(Batch, P, TileMap[L, i, j]);
                        }
                    }
                }
                // Map entities come right after layer 1, so the layer 3 and layer 0 tiles drawn
                // next in the same pass go over them.
                if (L == 1)
                    foreach (MapEntity e in Entities)
                        e.Draw(Batch);
        }
        public void Update()
        {
            BG.Update();
            // The entity rebuild waits for the next Update through this flag, and clearing the
            // flag makes it run once.
            if (ResetEntities == true)
            {
                ApplyGameTiles();
                ResetEntities = false;
            }
            foreach (MapEntity e in Entities)
                e.Update();
        }
            /// <summary>
            /// Rebuilds all map entities from layer 3. Every old entity is disposed and dropped
            /// first. Then each cell whose id appears in some SpecialTile's Tiles spawns that
            /// tile's entity, centred on the tile art by the +42/+40 half-size offset. The id that
            /// Create returns replaces the cell, so a later rebuild sees that value. Needs Sim and
            /// a filled TileMap.
            /// </summary>
            public static void ApplyGameTiles()
            {
                int L = 3, i, j;
                foreach (MapEntity e in Entities)
                {
                    e.Dispose();

                }
                Entities.Clear();
                for (i = 0; i < Data.Width; i++)
                {
                    for (j = 0; j < Data.Height; j++)
                    {
                        foreach (SpecialTile t in TileList.List)
                        {

                            if (t != null)
                            {
                                int tx = TileMap[L, i, j];
                                for (int n = 0; n < t.Tiles.Length; n++)
                                {
                                    if (tx == t.Tiles[n])
                                    {
                                        Entities.Add(t.GenerateEntity());
                                        TileMap[L, i, j] = Entities[Entities.Count - 1].Create(Sim, new Vector2(i * TileW2 + 42, j * TileH2 + 40), t.Tiles[n]);
                                    }
                                }
                            }
                        }
                    }
                }
        }
            /// <summary>
            /// Turns layer 1 into static collision. Old bodies are disposed first so repeated calls
            /// don't stack. Then every nonzero id with a shape in Obs gets an 84x80 body whose
            /// geometry comes from that shape, placed at the cell's grid corner plus that id's
            /// offset. MapBody keeps the bodies so the next call can remove them.
            /// </summary>
            public void ApplyObstructions()
             {
                int L = 1,tx;
                foreach (Body b in MapBody)
                    b.Dispose();
                MapBody.Clear();
                {

                    int i, j;
                    for (i = 0; i < Data.Width; i++)
                    {
                        for (j = 0; j < Data.Height; j++)
                        {
                            tx = TileMap[L, i, j];
                            if (Obs.Obs[tx] != null && tx != 0)
                            {
                                Body b = BodyFactory.Instance.CreateRectangleBody(Sim, TileW, TileH, 1);
                                GeomFactory.Instance.CreatePolygonGeom(Sim, b, Obs.Obs[tx], 0);
                                b.Position = new Vector2(i * TileW2, j * TileH2);
                                b.Position += Obs.Offsets[tx];
                                b.IsStatic = true;
                                Sim.Add(b);
                                MapBody.Add(b);
                            }
                        }
                    }
                }
            }
            /// <summary>
            /// Obstructions are built before entities; Load calls this once the tile map is filled.
            /// </summary>
            public void ResetObstructions()
            {
                ApplyObstructions();
                ApplyGameTiles();
            }
            /// <summary>
            /// Writes the tile map as one integer per line in layer, column, row order, then the
            /// map data as XML, as the given level of the current world; Load reads in the same
            /// order.
            /// </summary>
            public void Save(int level)
            {
                Stream stream;
                StreamWriter sw;
                int i, j, k;
                XmlSerializer xml;
                // Files are named by world and level under Levels; for example, world 2 level 3
                // gives 2-3.um and 2-3.umdat. FileMode.Create replaces any existing file.
                stream = OpenTitleFile("Levels\\" + World + "-" + level + ".um", FileMode.Create, FileAccess.Write);
                sw = new StreamWriter(stream);

                for (k = 0; k < Data.Layers; k++)
                {
                    for (i = 0; i < Data.Width; i++)
                    {
                        for (j = 0; j < Data.Height; j++)
                        {
                            sw.WriteLine(TileMap[k, i, j].ToString());
                        }
                    }
                }
                sw.Flush();
                sw.Close();


                stream = OpenTitleFile("Levels\\" + World + "-" + level + ".umdat", FileMode.Create, FileAccess.Write);
                xml = new XmlSerializer(typeof(MapData));
                xml.Serialize(stream, Data);
                stream.Close();

            }
            /// <summary>
            /// Order matters here. PreviousData is kept before Data is replaced, so Reset can tell
            /// whether the background changed. Reset must run before the tile file is read because
            /// it sizes TileMap from the new Layers, Width and Height. Obstructions and entities
            /// are built only once the tiles are in place.
            /// </summary>
            public void Load(int world, int level)
            {
                
                World = world;
                Level = level;
                Editor.SaveSlot = level;

                // Songs follow world numbers 1 to 5; any other world leaves the current song
                // playing, and PlaySong ignores a repeat of the same name.
                if (NoMusic == false)
                {
                    switch (World)
                    {
                        case 1:
                            SceneManager.PlaySong("Windmill");
                            break;
                        case 2:
                            SceneManager.PlaySong("Mountain");
                            break;
                        case 3:
                            SceneManager.PlaySong("Snow");
                            break;
                        case 4:
                            SceneManager.PlaySong("Mushroom");
                            break;
                        case 5:
                            SceneManager.PlaySong("Cave");
                            break;
                    }
                }
               
                PreviousData = Data;

                Stream stream;
                XmlSerializer xml;
                StreamReader sr;
                int i, j, k;

                stream = OpenTitleFile("Levels\\" + world + "-" + level + ".umdat", FileMode.Open, FileAccess.Read);
                xml = new XmlSerializer(typeof(MapData));
                Data = ((MapData)xml.Deserialize(stream));
                stream.Close();
                // A stored timer of 0 is treated as 999.
                if (Data.Timer == 0)
                    Data.Timer = 999;
                Timer = Data.Timer;

                Reset();

                stream = OpenTitleFile("Levels\\" + world + "-" + level + ".um", FileMode.Open, FileAccess.Read);
                // When the tile file is not found, OpenTitleFile returns null and the all-zero
                // grid from Reset stays.
                if (stream != null)
                {
                    sr = new StreamReader(stream);
                    for (k = 0; k < Data.Layers; k++)
                        for (i = 0; i < Data.Width; i++)
                        {
                            for (j = 0; j < Data.Height; j++)
                            {
                                // Reads one integer per line in the same layer, column, row order
                                // that Save writes. A file that ends early makes ReadLine return
                                // null, and Parse then throws.
                                TileMap[k, i, j] = Int32.Parse(sr.ReadLine());
                            }
                        }
                    sr.Close();
                }


                ResetObstructions();
                SceneManager.ResetPlayer();



            }
          /// <summary>
          /// Resolves a backslash path against the title's storage folder, converting separators
          /// for the platform. It returns null only when the file isn't found; other IO errors
          /// propagate to the caller.
          /// </summary>
          public static FileStream OpenTitleFile(string filename, FileMode mode, FileAccess access)
        {
            string fullpath = Path.Combine(StorageContainer.TitleLocation, filename.Replace('\\', Path.DirectorySeparatorChar));
            try
            {
                return File.Open(fullpath, mode, access);
            }
            catch (FileNotFoundException)
            {
                return null;
            }
        }
            
    }
}
