using System.IO;
using Newtonsoft.Json;
using UnityEngine;

namespace CardGameFramework
{
    /// <summary>
    /// Reads the saved data when the scene wakes and writes the current hint count when the
    /// application pauses or quits, so that it carries over to the next run.
    /// </summary>
    public class PlayerStateController : MonoBehaviour
    {
        public static bool HasSavedData;
        public static CardGameData m_CardGameData;

        static string SavePath
        {
            get { return Path.Combine(Application.persistentDataPath, Constants.saveFileName); }
        }

        void Awake()
        {
            HasSavedData = File.Exists(SavePath);
            if (HasSavedData)
            {
                m_CardGameData = JsonConvert.DeserializeObject<CardGameData>(File.ReadAllText(SavePath));
            }
        }

        void OnApplicationPause(bool pauseStatus)
        {
            if (pauseStatus)
            {
                Save();
            }
        }

        void OnApplicationQuit()
        {
            Save();
        }

        void Save()
        {
            var data = new CardGameData();
            data.HintCount = CardGamelogic.HintCount;
            File.WriteAllText(SavePath, JsonConvert.SerializeObject(data));
        }
    }
}
