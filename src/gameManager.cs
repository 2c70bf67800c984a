/*
 * Builds a level scene from JSON, saves it back, and serves shared lookups to the other scripts.
 * Start finds the camera script, collects audio sources and calls lvlLoad. lvlLoad reads the
 * current level's data, from a bundled asset on Android and a per-level file elsewhere. It draws a
 * grid in edit mode or scenery in play mode, instantiates each object from Resources and links its
 * child dynamicStd components. getObjData resolves names to property records, and LvlSave writes
 * tagged objects back in the shape lvlLoad reads. The playMode flag, read by both cameras,
 * switches between playing and editing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using LitJson;
using UnityEngine;
using UnityEngine.UI;
 

[RequireComponent(typeof(AudioSource))]
public class gameManager : MonoBehaviour
{
    /// <summary>
    /// Object-type descriptions; getObjData parses them on first use.
    /// </summary>
    public TextAsset[] json;
    /// <summary>
    /// Bundled level data indexed by level number minus one, used on Android.
    /// </summary>
    public TextAsset[] lvl;
    string[] jsonName;
    oDat[] jsonODat;
    bool jsonLoaded;
    List<SaveBlock> bObj = new List<SaveBlock>();
    List<SaveObj> lObj = new List<SaveObj>();
    SaveObj[] sObj;
    JsonData dObj;

    string filePath;
    GameData gD;
    GameObject playerObj;
    public bool playMode = true;
    bool playSound;
    AudioSource[] aSources;
    /// <summary>
    /// Fixed pool of 100 slots holding references to the shared sources in aSources, reused by
    /// SfxPlay.
    /// </summary>
    AudioSource[] sfxQueue = new AudioSource[100];
    public Material[] PortalMat;

    gameCameraObject gameCameraObjectScript;



    void Start()
    {
        // setup to get the camera
        GameObject cameraObj = GameObject.Find("GameCameraObject");
        gameCameraObjectScript = (gameCameraObject)cameraObj.GetComponent(typeof(gameCameraObject));

        SfxInit();
        gD = new GameData(Application.persistentDataPath + "/gD.json");
        lvlLoad();
    }

    void lvlLoad()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
			// Level 1 reads lvl[0]; a level of zero or past the array's end throws
			// IndexOutOfRangeException.
			dObj = JsonMapper.ToObject(lvl[gD.getLevel()-1].ToString());
            
		}
        else
        { 
            filePath = Application.persistentDataPath + "/lvl" + gD.getLevel() + ".json";
            if (File.Exists(filePath))
            {
                string dataAsJson = File.ReadAllText(filePath);
                dObj = JsonMapper.ToObject(dataAsJson);
            }
            else
            {
                // With no saved file yet, an empty block is written and read back, so dObj gets an
                // empty objects array and the loop below creates nothing.
                bObj.Add(new SaveBlock(lObj.ToArray()));
                string jsonString = JsonMapper.ToJson(bObj[0]);
                File.WriteAllText(filePath, jsonString);
                jsonString = File.ReadAllText(filePath);
                dObj = JsonMapper.ToObject(jsonString);
            }
        }

        if (playMode == false)
        {
            // Edit-mode grid: 119 fainter vertical lines at x -5.9 to 5.9 and 61 horizontal lines
            // at y -3.0 to 3.0, both in steps of 0.1.
            for (int i = -59; i < 60; i++)
            {
                GameObject GRID = ((GameObject)Instantiate(Resources.Load("GRID"), Vector3.zero, Quaternion.identity));
                LineRenderer LR = GRID.GetComponent<LineRenderer>();
                LR.material = new Material(Shader.Find("Particles/Additive"));
                LR.SetColors(new Color(1, 1, 1, 0.1f), new Color(1, 1, 1, 0.1f));
                LR.SetWidth(0.005f, 0.005f);
                LR.SetVertexCount(2);
                LR.SetPosition(0, new Vector3(i / 10f, -5, 0));
                LR.SetPosition(1, new Vector3(i / 10f, 5, 0));
            }
            for (int i = -30; i < 31; i++)
            {
                GameObject GRID = ((GameObject)Instantiate(Resources.Load("GRID"), Vector3.zero, Quaternion.identity));
                LineRenderer LR = GRID.GetComponent<LineRenderer>();
                LR.material = new Material(Shader.Find("Particles/Additive"));
                LR.SetColors(new Color(1, 1, 1, 0.25f), new Color(1, 1, 1, 0.25f));
                LR.SetWidth(0.005f, 0.005f);
                LR.SetVertexCount(2);
                LR.SetPosition(0, new Vector3(-10, i / 10f, 0));
                LR.SetPosition(1, new Vector3(10, i / 10f, 0));
            }

        }
        else
        {

            UnityEngine.Object.Instantiate(Resources.Load("MOUNTAINS-04"), new Vector3(-15, -15, 75), Quaternion.identity);

            // playSound is set only here, so an edit-mode load keeps its previous value, false
            // until a play-mode load.
            playSound = gD.getSound();
        }
        
        // Counts Portal Cube parts across the whole level, so the material choice below pairs them
        // level-wide.
        int portalMatCount = 0;
        for (int i = 0; i < dObj["objects"].Count; i++)
        {
            string name = (string)dObj["objects"][i]["name"];
            double xPos = (double)dObj["objects"][i]["x"];
            double yPos = (double)dObj["objects"][i]["y"];
            double zPos = (double)dObj["objects"][i]["z"];
            double rot = (double)dObj["objects"][i]["r"];
            float xScale = (float)(double)dObj["objects"][i]["xScale"];
            float yScale = (float)(double)dObj["objects"][i]["yScale"];
            float zScale = (float)(double)dObj["objects"][i]["zScale"];

            // The JSON name is used as the Resources path, and rotation is only about the z axis.
            GameObject tmpObj = ((GameObject)Instantiate(Resources.Load(name), new Vector3((float)xPos, (float)yPos, (float)zPos), Quaternion.AngleAxis((float)rot, Vector3.forward)));
            tmpObj.transform.localScale = new Vector3(xScale, yScale, zScale);

            // tmpObj children
            int cStdCount = 0;
            // Holds the dynamicStd of each child and each grandchild; more than 20 in one object
            // overflows this array.
            dynamicStd[] cStd = new dynamicStd[20];
            for (int j = 0; j < tmpObj.transform.childCount; j++)
            {
                Transform t = tmpObj.transform.GetChild(j);
                oDat dat = getObjData(t.name);

                // Child data is matched by index, so the saved child order must equal the prefab's
                // child order; positions are world positions.
                t.position = new Vector3((float)(double)dObj["objects"][i]["child"][j]["x"], (float)(double)dObj["objects"][i]["child"][j]["y"], (float)(double)dObj["objects"][i]["child"][j]["z"]);
                t.rotation = Quaternion.AngleAxis((float)(double)dObj["objects"][i]["child"][j]["r"], Vector3.forward);

                cStd[cStdCount] = (dynamicStd)t.GetComponent(typeof(dynamicStd));
                cStdCount++;

                for (int c = 0; c < t.childCount; c++)
                {
                    cStd[cStdCount] = (dynamicStd)t.GetChild(c).gameObject.GetComponent(typeof(dynamicStd));
                    cStdCount++;
                }
            }

            // Trims unused slots so the linking loops see only real entries.
            Array.Resize(ref cStd, cStdCount);

            // tmpObj children set OBJ
            for (int j = 0; j < cStd.Length; j++)
            {

                // Each portal is linked to every other portal of the same object, one
                // DefineOperator call per partner; portal lasers are paired the same way.
                if (getObjData(cStd[j].name).isPortal == true)
                {
                    for (int k = 0; k < cStd.Length; k++)
                    {
                        if ((getObjData(cStd[k].name).isPortal == true) && (k != j))
                        {
                            cStd[j].DefineOperator(new dynamicStd[] { cStd[k] });
                        }
                    }
                }
                else
                {
                    if (getObjData(cStd[j].name).isPortalLaser == true)
                    {

                        for (int k = 0; k < cStd.Length; k++)
                        {
                            if (getObjData(cStd[k].name).isPortalLaser == true && k != j)
                            {
                                cStd[j].DefineOperator(new dynamicStd[] { cStd[k] });
                            }
                        }
                    }
                    else
                    {
                        if (getObjData(cStd[j].name).helperName == "Portal Cube")
                        {
                            // Materials go in pairs: counts 0-1 use PortalMat[0], 2-3 use
                            // PortalMat[1], up to 8-9 using PortalMat[4], then the count wraps to
                            // 0, so PortalMat needs at least five entries.
                            if (portalMatCount >= 0) { cStd[j].GetComponent<Renderer>().material = PortalMat[0]; }
                            if (portalMatCount >= 2) { cStd[j].GetComponent<Renderer>().material = PortalMat[1]; }
                            if (portalMatCount >= 4) { cStd[j].GetComponent<Renderer>().material = PortalMat[2]; }
                            if (portalMatCount >= 6) { cStd[j].GetComponent<Renderer>().material = PortalMat[3]; }
                            if (portalMatCount >= 8) { cStd[j].GetComponent<Renderer>().material = PortalMat[4]; }
                            portalMatCount++;
                            if (portalMatCount == 10) { portalMatCount = 0; }
                            
                        }
                        else
                        {
                            // Any other part gets the whole list, itself included.
                            cStd[j].DefineOperator(cStd);
                        }
                    }
                }

                cStd[j].DefineMasterObj(tmpObj);
            }


            dynamicStd currStd = (dynamicStd)tmpObj.GetComponent(typeof(dynamicStd));
            currStd.DefineMasterObj(tmpObj);
            // Instantiated names carry a "(Clone)" suffix, so only the first four characters
            // identify the type; names shorter than four throw.
            if (tmpObj.name.Substring(0, 4) == "A001")
            {
                SetPlayerObj(tmpObj);
            }
        }

        if (playMode == true)
        {
            StartCoroutine(StartPause());
        }

    }

    /// <summary>
    /// Waits 0.1 seconds so the newly built objects are in place. Then moves the player to the save
    /// sensor whose sensorNo equals the stored save state, the last match winning. If none matches,
    /// the player stays where the level put it.
    /// </summary>
    IEnumerator StartPause()
    {
        yield return new WaitForSeconds(0.1f);
        gD = new GameData(Application.persistentDataPath + "/gD.json");
        int state = gD.getSaveState();
        GameObject[] obj = GameObject.FindGameObjectsWithTag("Obj");
        for (int i = 0; i < obj.Length; i++)
        {
            if ((getObjData(obj[i].name.Substring(0, 4)).isSaveSensor == true) && (getObjData(obj[i].name.Substring(0, 4)).sensorNo == state))
            {
                playerObj.transform.position = obj[i].transform.position;
            }
        }
    }

    /// <summary>
    /// Mirrors lvlLoad's format: each Obj-tagged object's four-character type name, position, z
    /// rotation and scale, plus each child's name, world position and z rotation in transform
    /// order.
    /// </summary>
    public void LvlSave()
    {
        filePath = Application.persistentDataPath + "/lvl" + gD.getLevel() + ".json";

        // Fresh local lists shadow the fields, so repeated saves do not pile up earlier objects.
        List<SaveBlock> bObj = new List<SaveBlock>();
        List<SaveObj> lObj = new List<SaveObj>();


        GameObject[] obj = GameObject.FindGameObjectsWithTag("Obj");
        for (int i = 0; i < obj.Length; i++)
        {
            GameObject currObj = obj[i];

            List<SaveChildObj> tmpObj = new List<SaveChildObj>();
            for (int j = 0; j < currObj.transform.childCount; j++)
            {
                Transform t = currObj.transform.GetChild(j);
                tmpObj.Add(new SaveChildObj(t.name.Substring(0, 4), t.position.x, t.position.y, t.position.z, t.eulerAngles.z));
            }

            lObj.Add(new SaveObj(obj[i].name.Substring(0, 4), obj[i].transform.position.x, obj[i].transform.position.y, obj[i].transform.position.z, obj[i].transform.eulerAngles.z, obj[i].transform.localScale.x, obj[i].transform.localScale.y, obj[i].transform.localScale.z, tmpObj));
        }
        bObj.Add(new SaveBlock(lObj.ToArray()));

        string jsonString = JsonMapper.ToJson(bObj[0]);
        File.WriteAllText(filePath, jsonString);
    }


    public void Reset()
    {

        // Destroy takes effect at the end of the frame, so the old objects still exist while
        // lvlLoad rebuilds the level.
        GameObject[] obj = GameObject.FindGameObjectsWithTag("Obj");
        for (int i = 0; i < obj.Length; i++)
        {
            Destroy(obj[i]);
        }
        GameObject[] gobj = GameObject.FindGameObjectsWithTag("Grid");
        for (int i = 0; i < gobj.Length; i++)
        {
            Destroy(gobj[i]);
        }
        lvlLoad();

    }


    public void ToggleMode()
    {
        if (playMode == true)
        {
            playMode = false;
            GameObject obj = GameObject.FindGameObjectWithTag("BtnPick");
            obj.transform.GetComponent<UnityEngine.UI.Button>().interactable = true;
        }
        else
        {
            // Leaving edit mode saves the layout first, so a later non-Android lvlLoad reads the
            // edited file.
            LvlSave();
            playMode = true;
            GameObject obj = GameObject.FindGameObjectWithTag("BtnPick");
            obj.transform.GetComponent<UnityEngine.UI.Button>().interactable = false;
        }
    }

    public oDat getObjData(string name)
    {
        // Parses every json asset once into parallel name and data arrays; later calls only
        // search.
        if (jsonLoaded == false)
        {
            jsonName = new string[json.Length];
            jsonODat = new oDat[json.Length];
            for (int i = 0; i < json.Length; i++)
            {
                string dataAsJson = json[i].ToString();
                JsonData o = JsonMapper.ToObject(dataAsJson);
                jsonName[i] = (string)o["name"];
                jsonODat[i] = new oDat((string)o["helperName"], (string)o["tag"], (bool)o["process"], (bool)o["isTrigger"], (bool)o["isSwitch"], (bool)o["isPlayerWheel"], (bool)o["isPortal"], (bool)o["isPlayer"], (bool)o["isMover"], (bool)o["isMoverTarget"], (bool)o["isPlatform"], (bool)o["isLaser"], (bool)o["isGlass"], (bool)o["isActivated"], (bool)o["isPortalLaser"], (bool)o["isScreadSensor"], (bool)o["isExitSensor"], (bool)o["isSaveSensor"], (bool)o["isViewSensor"], (bool)o["isUseSensor"], (int)o["sensorNo"], (bool)o["isPlunger"], (bool)o["isCrateRed"], (bool)o["isCrateBlue"], (bool)o["isCrateGreen"], (bool)o["isSensorRed"], (bool)o["isSensorBlue"], (bool)o["isSensorGreen"], (bool)o["isDoor"], (bool)o["isMagicDoor"], (bool)o["isTurner"], (bool)o["isDragable"], (bool)o["isParent"], (bool)o["isPortalable"], (bool)o["isVisible"]);
            }
            jsonLoaded = true;
        }
        int pickJ = 0;
        // Exact name match, last one winning; an unknown name falls back to entry 0 rather than
        // failing.
        for (int j = 0; j < json.Length; j++)
        {
            if (jsonName[j] == name)
            {
                pickJ = j;
            }
        }
        return jsonODat[pickJ];
    }

    public Vector3 GetPlayerPosition()
    {
        return playerObj.transform.position;
    }

    public void SetPlayerObj(GameObject obj)
    {
        playerObj = obj;
        // Also passes the player to the camera, which SetView needs before its first call.
        gameCameraObjectScript.SetPlayerObj(obj);
 

    }

    private void SfxInit()
    {
        aSources = GetComponents<AudioSource>();
    }

    public void SfxPlay(string sfx, float vol)
    {
        if (playSound == true)
        {
            // Volume is capped only above. The name picks a source index, unknown names play
            // source 0, and at least twelve AudioSources are needed on this object.
            if (vol > 1) { vol = 1; }
            int num = 0;
            bool done = false;
            if (sfx == "shatter") { num = 0; }
            if (sfx == "logic") { num = 1; }
            if (sfx == "switch") { num = 2; }
            if (sfx == "scread") { num = 3; }
            if (sfx == "screadStart") { num = 4; }
            if (sfx == "crateThud") { num = 5; }
            if (sfx == "bounce") { num = 6; }
            if (sfx == "door") { num = 7; }
            if (sfx == "doorExit") { num = 8; }
            if (sfx == "robotThud") { num = 9; }
            if (sfx == "portal") { num = 10; }
            if (sfx == "sensor") { num = 11; }

            int q = 0;
            // Takes the first slot that is empty or whose source has stopped; with all 100 busy,
            // nothing plays. Slots share sources, so a sound already playing may be restarted
            // through another slot.
            while (done == false && q < sfxQueue.Length)
            {
                if (sfxQueue[q] == null)
                {
                    done = true;
                    sfxQueue[q] = aSources[num];
                    sfxQueue[q].volume = vol;
                    sfxQueue[q].Play();
                }
                else
                {
                    if (sfxQueue[q].isPlaying == false)
                    {
                        done = true;
                        sfxQueue[q] = aSources[num];
                        sfxQueue[q].volume = vol;
                        sfxQueue[q].Play();
                    }
                }

                q++;
            }
        }
    }
}

#region LogicBlock
public class SaveBlock
{

    /// <summary>
    /// Field name matches the "objects" key lvlLoad reads.
    /// </summary>
    public SaveObj[] objects;
    public SaveBlock(SaveObj[] obj)
    {
        objects = obj;
    }
}

/// <summary>
/// Field names are the JSON keys lvlLoad reads for each child entry.
/// </summary>
public class SaveChildObj
{
    public string name;
    public double x;
    public double y;
    public double z;
    public double r;

    public SaveChildObj(string name, double x, double y, double z, double r)
    {
        this.name = name;
        this.x = x;
        this.y = y;
        this.z = z;
        this.r = r;
    }
}

public class SaveObj
{
    public string name;
    public double x;
    public double y;
    public double z;
    public double r;
    public double xScale;
    public double yScale;
    public double zScale;
    public List<SaveChildObj> child = new List<SaveChildObj>();

    public SaveObj(string name, double x, double y, double z, double r, double xScale, double yScale, double zScale, List<SaveChildObj> child)
    {
        this.name = name;
        this.x = x;
        this.y = y;
        this.z = z;
        this.r = r;
        this.xScale = xScale;
        this.yScale = yScale;
        this.zScale = zScale;
        // Entries are copied into this object's own list, so later changes to the passed list do
        // not affect it.
        for (int i = 0; i < child.Count; i++)
        {
            this.child.Add(child[i]);
        }
    }
}
#endregion
