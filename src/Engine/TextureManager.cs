/*
 * Declares shared static texture lists grouped as unicorn, girl, tileset, backgrounds and enemies
 * by name, plus a TextureManager whose LoadSet passes an asset name to its ContentManager.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Unicorn.Engine
{
    class Textures
    {
        public static List<Texture2D> Unicorn = new List<Texture2D>(), Girl = new List<Texture2D>(), Tileset = new List<Texture2D>(), Backgrounds = new List<Texture2D>();
        public static Dictionary<String, List<Texture2D>> Enemies = new Dictionary<string, List<Texture2D>>();
    }
    class TextureManager
    {
        List<Texture2D> Textures = new List<Texture2D>();
        private ContentManager Content;
        public void LoadSet(String Area)
        {
            Content.Load<Texture2D>(Area);
        }
    }
}
