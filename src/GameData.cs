/*
 * Keeps player progress and settings in a JSON file at the path given to the constructor, using
 * LitJson. Every getter and setter first calls load to refresh the fields from disk, and every
 * setter then calls save to write the whole object back, so the file holds the state between
 * calls. Per-level data sits in two 13-entry arrays indexed by level number minus one. Setting a
 * level's state to "C" also reports that level's achievement through Unity's Social API.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using System;
using LitJson;

public class GameData {

	private string filePath;
    public int level;
    /// <summary>
    /// Only ever raised by setSaveState; resetSaveState zeroes the entry for the stored current
    /// level.
    /// </summary>
    public int[] saveState = new int[13];
    /// <summary>
    /// A one-letter code per level; with no file yet, the first level gets "A" and the rest get
    /// "L".
    /// </summary>
    public string[] levelState = new string[13];
    public bool unlocked;
    public bool music;
    public bool sound;
    public bool dev;
    public bool cam;


    /// <summary>
    /// Achievement IDs in level order, so level l reports entry l - 1.
    /// </summary>
    string[] achievements = new string[] { "ACHIEVEMENT_ID_01", "ACHIEVEMENT_ID_02", "ACHIEVEMENT_ID_03",
                                        "ACHIEVEMENT_ID_04", "ACHIEVEMENT_ID_05", "ACHIEVEMENT_ID_06",
                                        "ACHIEVEMENT_ID_07", "ACHIEVEMENT_ID_08", "ACHIEVEMENT_ID_09",
                                        "ACHIEVEMENT_ID_10", "ACHIEVEMENT_ID_11", "ACHIEVEMENT_ID_12",
                                        "ACHIEVEMENT_ID_13" };
    /// <summary>
    /// Loading here creates the file with default values if it does not exist yet.
    /// </summary>
    public GameData(string fP)
    {
        filePath = fP;
        load();
    }

    public void setMusic(bool m)
    {
        // Reloading first keeps the other fields matching the file, because save writes every
        // field back.
        load();
        this.music = m;
        save();
    }

    public bool getMusic()
    {
        load();
        return this.music;
    }

    public void setSound(bool m)
    {
        load();
        this.sound = m;
        save();
    }

    public bool getSound()
    {
        load();
        return this.sound;
    }

    public void setCam(bool m)
    {
        load();
        this.cam = m;
        save();
    }

    public bool getCam()
    {
        load();
        Debug.Log(cam);
        return this.cam;
    }

    /// <summary>
    /// Besides storing the flag, sets every level to "A", whatever m is.
    /// </summary>
    public void setDev(bool m)
    {
        load();
        this.dev = m;
        levelState[0] = "A";
        levelState[1] = "A";
        levelState[2] = "A";
        levelState[3] = "A";
        levelState[4] = "A";
        levelState[5] = "A";
        levelState[6] = "A";
        levelState[7] = "A";
        levelState[8] = "A";
        levelState[9] = "A";
        levelState[10] = "A";
        levelState[11] = "A";
        levelState[12] = "A";
        save();
    }

    public bool getDev()
    {
        load();
        return this.dev;
    }

    public void setLevel(int level)
    {
        load();
        this.level = level;
        save();
    }

    public int getLevel()
    {
        load();
        return this.level;
    }

    public void setLevelState(int l, string state)
    {
        load();
        // When unlocked, levels 1 to 13 accept a state; otherwise only 1 to 6. Out-of-range levels
        // are skipped, but the file is still saved.
        if (unlocked)
        {
            if (l < 14)
            {
                levelState[l - 1] = state;
                if (state == "C")
                {
                    Social.ReportProgress(achievements[l - 1], 100, (bool success) => {
                    });
                }
            }
        }
        else
        {
            if (l < 7)
            {
                levelState[l - 1] = state;
                if (state == "C")
                {
                    Social.ReportProgress(achievements[l - 1], 100, (bool success) => {
                    });
                }
            }
        }
        save();
    }

    public string getLevelState(int l)
    {
        load();
        return levelState[l - 1];
    }


    public void resetSaveState()
    {
        load();
        // Uses the stored current level rather than a parameter, so setLevel must come first to
        // reset another level.
        saveState[level - 1] = 0;
        save();
    }

    public void setSaveState(int l, int state)
    {
        load();
        // Only a higher value replaces the stored one: 3 over 5 is ignored, 7 over 5 is kept.
        if (state > saveState[l - 1])
        {
            saveState[l - 1] = state;
        }
        save();
    }

    public int getSaveState()
    {
        load();
        return saveState[level - 1];
    }

    public void setUnlockedState()
    {
        load();
        this.unlocked = true;
        // Indices 6 to 12 are levels 7 to 13; any still at "U" become "L".
        for (int i = 6; i < 13; i++)
        {
            if(this.levelState[i] == "U")
            {
                this.levelState[i] = "L";
            }
        }
        // If level 6 already has "C", level 7 becomes "A" at once.
        if(this.levelState[5] == "C")
        {
            this.levelState[6] = "A";
        }
        save();
    }

    public bool getUnlockedState()
    {
        load();
        return this.unlocked;
    }


    private void load()
    {
        if(System.IO.File.Exists(filePath))
        {
            String JSONString = System.IO.File.ReadAllText(filePath);
            
            // Retour au format JSON
            JsonData data = JsonMapper.ToObject(JSONString);
                level = (int)data["level"];
                unlocked = (bool)data["unlocked"];
                music = (bool)data["music"];
                sound = (bool)data["sound"];
                dev = (bool)data["dev"];
            // Only cam is checked for presence, and it defaults to true when absent; the other
            // keys are cast directly.
            if (!JsonDataContainsKey(data, "cam"))
            {
                cam = true;
            }
            else
            {
                cam = (bool)data["cam"];
            }
            for (int i = 0; i < 13; ++i)
            {
                    saveState[i] = (int)data["saveState"][i];
            }
            
            for (int i = 0; i < 13; ++i)
            {
                    levelState[i] = (string)data["levelState"][i];
            }


        }
        else
        {
            
            // With no file, start at level 1 with unlocked, music, sound and cam on, dev off, and
            // every saveState zero.
            level = 1;
            unlocked = true;
            music = true;
            sound = true;
            dev = false;
            cam = true;
            for (int i = 0; i < 13; ++i)
            {
                saveState[i] = 0;
            }
            levelState[0] = "A";
            levelState[1] = "L";
            levelState[2] = "L";
            levelState[3] = "L";
            levelState[4] = "L";
            levelState[5] = "L";
            levelState[6] = "L";
            levelState[7] = "L";
            levelState[8] = "L";
            levelState[9] = "L";
            levelState[10] = "L";
            levelState[11] = "L";
            levelState[12] = "L";
            
            save();
    }
    }

    
    private void save()
    {
        // LitJson writes the object's public fields, whose names match the keys load reads.
        System.IO.File.WriteAllText(filePath, JsonMapper.ToJson(this));
    }


    /// <summary>
    /// True only for a non-null JSON object that holds key; arrays and plain values give false.
    /// </summary>
    public static bool JsonDataContainsKey(JsonData data, string key)
    {
        bool rtn = false;

        if (data == null)
        {
            return rtn;
        }

        if (!data.IsObject)
        {
            return rtn;
        }

        IDictionary dictionary = data as IDictionary;
        if (dictionary == null)
        {
            return rtn;
        }

        if (dictionary.Contains(key))
        {
            rtn = true;
        }

        return rtn;
    }


    static System.Action<bool> LogIn;

    static System.Action<bool> LogOut;

}
