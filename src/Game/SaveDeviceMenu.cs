/*
 * Saves and loads the progress data through an XNA storage device. RequestDevice opens the device
 * selector asynchronously. Update polls it each frame. When it completes and a connected device
 * was chosen, SaveMode decides whether LevelSelect.Data is written to or read from "save" +
 * MainMenu.Save + ".sav" in the UnicornSave container. Either way the request is cleared
 * afterwards.
 */
using System;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using System.IO;
using System.Xml.Serialization;
using Unicorn.Engine;

namespace Unicorn.Game
{
    class SaveDeviceMenu
    {
        IAsyncResult result;
        object stateobj;
        /// <summary>
        /// This flag stops a second selector opening while one is pending, and tells Update that
        /// result is valid.
        /// </summary>
        bool GameSaveRequested = false;
        public bool SaveMode = false;
        public void RequestDevice()
        {
            // The selector is not opened while the Guide is showing; the caller has to ask again.
            if (!Guide.IsVisible)
            {
                if (!GameSaveRequested)
                {
                    GameSaveRequested = true;

                    result = Guide.BeginShowStorageDeviceSelector(
                        PlayerIndex.One, null, null);

                }
            }
        }


        public void Update()
        {

            // Because of short-circuit evaluation, result is only read once a request exists.
            if (GameSaveRequested && result.IsCompleted)
            {
                StorageDevice device = Guide.EndShowStorageDeviceSelector(result);
                // The device is null when the user cancels the selector; the request is still
                // cleared below.
                if (device != null && device.IsConnected)
                {
                    if (SaveMode)
                    {
                        StorageContainer container = device.OpenContainer("UnicornSave");

                        string filename = Path.Combine(container.Path, "save" + MainMenu.Save + ".sav");


                        // FileMode.Create replaces any earlier save in that slot.
                        FileStream stream = File.Open(filename, FileMode.Create);


                        XmlSerializer serializer = new XmlSerializer(typeof(SaveData));
                        serializer.Serialize(stream, LevelSelect.Data);

                        stream.Close();
                        container.Dispose();
                    }
                    else
                    {
                        StorageContainer openContainer = device.OpenContainer("UnicornSave");

                        string filename = Path.Combine(openContainer.Path, "save" + MainMenu.Save + ".sav");

                        // On a missing file this yields null, which leaves LevelSelect.Data
                        // unchanged.
                        FileStream stream = OpenFile(filename);
                        if (stream != null)
                        {
                            XmlSerializer serializer = new XmlSerializer(typeof(SaveData));

                            LevelSelect.Data = (SaveData)serializer.Deserialize(stream);

                            stream.Close();

                        }
                        openContainer.Dispose();
                    }

                }



                GameSaveRequested = false;

            }

        }
        public FileStream OpenFile(string filename)
        {
            try
            {

                // Only a missing file is turned into null; other I/O errors still propagate.
                return File.Open(filename, FileMode.Open);
            }
            catch (FileNotFoundException)
            {
                return null;
            }
        }
        public void Draw(SpriteBatch batch)
        {
        }
    }
}
