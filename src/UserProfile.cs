#pragma warning disable
using UnityEngine;
using System.IO;

//Stores and recalls user save data.

public class UserProfile : MonoBehaviour
{
    public static UserProfile main;

    public int profileIndex = 0;

    //pd for 'profile data'. this instance stores everything required to know about the player's save state
    [System.Serializable]
    public class ProfileData
    {
        public int levelCurrent_ep1 = 0; //level 'index' that the user is on
        public int levelCurrent_ep2 = -1;
        public int levelCurrent_ep3 = -1;
        public int levelLastPlayed_buildIndex = -1;

        public int[] levelKills_ep1 = new int[8]; //levelIndex, highest kills
        public int[] levelKills_ep2 = new int[8]; //levelIndex, highest kills
        public int[] levelKills_ep3 = new int[8]; //levelIndex, highest kills

        public int[] gameModifiersActive = new int[32]; //ids of active game modifiers

        public int weaponUnlocked_Magnums = 1;
        public int weaponUnlocked_Uzis = 0;
        public int weaponUnlocked_Waster = 0;
        public int weaponUnlocked_Boomer = 0;
        public int weaponUnlocked_Reaper = 0;
        public int weaponUnlocked_Launcher = 0;
        public int weaponUnlocked_Nailer = 0;
        public int weaponUnlocked_Decimator = 0;
        public int weaponUnlocked_Ion = 0;

        public int abilityUnlocked_MicroMissiles = 0;
        public int abilityUnlocked_WallRunning = 0;
        public int abilityUnlocked_GrappleHook = 0;
        public int abilityUnlocked_RocketDrop = 0;

        public int ammoBullets = 50;
        public int ammoShells = 0;
        public int ammoHeavyBullets = 0;
        public int ammoRockets = 0;
        public int ammoPlasma = 0;
        public int ammoNails = 0;
        public int ammoTickets = 0;

        public int statusHealth = 100;
        public int statusArmor = 0;
    }

    //All the player save data
    public ProfileData pd = new ProfileData();

    void Awake()
    {
        if (main != null)
        {
            Destroy(main.gameObject); //destroyes other user profile manager to make sure only one exists at a time (so changing slots works)
        }

        main = this; //assigns main as this game object
        LoadProfileData(); //loads data automatically, so you don't need to call it.
    }

    string GetSaveName()
    {
        return "/gamesave_profile" + profileIndex + ".dat";
    }

    public bool LoadProfileData()
    {
        if (File.Exists(Application.persistentDataPath + GetSaveName())) { //early failure check if save data exists. If it doesn't exist, return false

            string json = File.ReadAllText(Application.persistentDataPath + GetSaveName());
            ProfileData saveData;
            try
            {
                saveData = JsonUtility.FromJson<ProfileData>(json);
            }
            catch (System.ArgumentException)
            {
                Debug.LogError("Save data could not be read!");
                return false;
            }

            if (saveData == null)
            {
                Debug.LogError("Save data could not be read!");
                return false;
            }
            pd = saveData;

        }

        else
        {
            Debug.LogError("No save data found!");
            return false;
        }
        return true;
    }

    public void SaveProfileData()
    {
        ProfileData data = new ProfileData();
        data = pd;

        File.WriteAllText(Application.persistentDataPath + GetSaveName(), JsonUtility.ToJson(data));
    }

    public void UserFinishedLevel(int episode, int levelIndex, int chipsFound, int tapesFound, int kills)
    {
        if (episode == 1)
        {
            pd.levelKills_ep1[levelIndex] = kills > pd.levelKills_ep1[levelIndex] ? kills : pd.levelKills_ep1[levelIndex];
            if (levelIndex == 7)
            {
                pd.levelCurrent_ep1 = levelIndex;
                pd.levelCurrent_ep2 = 0; 
            }
            else
                pd.levelCurrent_ep1 = levelIndex + 1;
        }
        SaveProfileData();
    }
}
