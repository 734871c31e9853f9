using System.Collections.Generic;
using System.IO;
using UnityEngine;
using System.Runtime.Serialization.Formatters.Binary;

// Script that handles the save and load functions.
public static class TG_SaveLoad {

    public static List<TG_GameData> savedGames = new List<TG_GameData>();

    // save game data.
    public static void Save() {

        TG_DataFunction.instance.SaveAll();

        // add the game data to savedGames.
        savedGames.Add(TG_DataFunction.instance.gameData);

        // create a file, if not exist, and save into it.
        BinaryFormatter bf = new BinaryFormatter();
        FileStream file = File.Create(Application.persistentDataPath + "/data.tg");
        bf.Serialize(file, TG_SaveLoad.savedGames);
        file.Close();
    }

    // load game data.
    public static void Load() {

        // open the save file for reading.
        if (File.Exists(Application.persistentDataPath + "/data.tg")) {
            BinaryFormatter bf = new BinaryFormatter();
            FileStream file = File.Open(Application.persistentDataPath + "/data.tg", FileMode.Open);
            try {
                savedGames = (List<TG_GameData>)bf.Deserialize(file);
            } finally {
                file.Close();
            }

            // get the save file to gameData and init the some values.
            TG_DataFunction.instance.gameData = TG_SaveLoad.savedGames[0];
            TG_DataFunction.instance.gameData.Init();
            TG_DataFunction.instance.LoadAll();
        }
    }
}
