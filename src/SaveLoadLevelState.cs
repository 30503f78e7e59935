using UnityEngine;
using System.IO;

public static class SaveLoadLevelState  {

    /// <summary>
    /// Stays 0 when no save file exists.
    /// </summary>
    public static int levelReached = 0;
   

    public static void Save(int lvlR)
    {
        levelReached = lvlR;
        // Creamos o reemplazamos el archivo que guarda el nivel alcanzado.
        File.WriteAllText(Application.persistentDataPath + "/savedState.gd", levelReached.ToString());
    }

    public static void Load()
    {
        // Comprobamos si ya existe, y si ya esta creado, cogemos los datos
        if (File.Exists(Application.persistentDataPath + "/savedState.gd"))
        {
            int lvl;
            // Unparsable content leaves the current value unchanged.
            if (int.TryParse(File.ReadAllText(Application.persistentDataPath + "/savedState.gd"), out lvl))
            {
                levelReached = lvl;
            }
        }

    }
}
