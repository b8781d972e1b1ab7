/*
 * Loads one area's collision outlines from an XML file and turns them into per-tile vertex lists.
 * LoadObs picks the file by area number and calls Load, which deserializes the shapes into
 * ObsList. LoadObs then moves each shape's points from its place in a three-column sheet of tiles
 * into tile-local coordinates, records the outline's centroid in Offsets and subdivides its edges.
 * For an area outside 0 to 4 no file is read, and the loop uses whatever ObsList already holds.
 */
using FarseerGames.FarseerPhysics.Collisions;
using Microsoft.Xna.Framework;
using System.IO;
using Unicorn.Engine;
using System.Xml.Serialization;

namespace Unicorn.Engine
{
    class ObstructionSet
    {



        /// <summary>
        /// Indexed by the tile number parsed from each shape's Name; tiles with no shape stay null.
        /// </summary>
        public Vertices[] Obs;

        private VectorSpriteShapeList ObsList;

        public Vector2[] Offsets;

        /// <summary>
        /// Returns tile mod 3 by repeated subtraction, so 7 becomes 4 and then 1; a negative tile
        /// comes back unchanged.
        /// </summary>
        public int GetTileColumn(int tile)
        {
            while (tile > 2)
            {
                tile = tile - 3;
            }
            return tile;
        }

       
        public void LoadObs(int area)
        {
            Offsets = new Vector2[100];

            switch (area)
            {
                case 0:
                    Obs = new Vertices[100];
                    Load("Obstructions\\windmill.xml");
                    break;
                case 1:
                    Obs = new Vertices[100];
                   Load("Obstructions\\mountain.xml");
                    break;
                case 2:
                    Obs = new Vertices[100];
                    Load("Obstructions\\cave.xml");
                    break;
                case 3:
                    Obs = new Vertices[100];
                    Load("Obstructions\\snow.xml");
                    break;
                case 4:
                    Obs = new Vertices[100];
                    Load("Obstructions\\rainforest.xml");
                    break;
            }

            foreach (VectorSpriteShape shapes in ObsList.Items)
            {
                // A Name that is not an integer makes int.Parse throw, and it must be below 100 to
                // fit Obs and Offsets.
                int i = int.Parse(shapes.Name);
                int Column = GetTileColumn(i);

                Obs[i] = new Vertices();

                foreach (Vector2 point in shapes.Points)
                {
                    Vector2 offset = new Vector2(0, 0);

                    if (Column == 1)
                        offset.X += Map.TileW;

                    if (Column == 2)
                        offset.X += 2 * Map.TileW;

                    // Tile 7 is column 1 and row 7 / 3 = 2, so TileW is subtracted from each X and
                    // 2 * TileH from each Y.
                    offset.Y += (i / 3) * Map.TileH;

                    Obs[i].Add(point - offset);
                }

                // Taken from the tile-local outline before subdivision adds points.
                Offsets[i] = Obs[i].GetCentroid();

                Obs[i].SubDivideEdges(10f);

            }
        }


        public void Load(string fileName)
        {
            XmlSerializer mySerializer = new XmlSerializer(typeof(VectorSpriteShapeList));
            Stream fs = Map.OpenTitleFile(fileName, FileMode.Open, FileAccess.Read);

            ObsList = (VectorSpriteShapeList)mySerializer.Deserialize(fs);

            fs.Close();
        }

    }
}
