/// <summary>
/// The data of one object code, as gameManager.getObjData reads it from the object's JSON file.
/// </summary>
public class oDat
{
    /// <summary>
    /// All fields are public and writable, and nothing here checks that the flags agree with one
    /// another.
    /// </summary>
    public string helperName;
    public string tag;
    public bool process;
    public bool isTrigger;
    public bool isSwitch;
    public bool isPlayerWheel;
    public bool isPortal;
    public bool isPlayer;
    public bool isMover;
    public bool isMoverTarget;
    public bool isPlatform;
    /// <summary>
    /// tag, isLaser, isPlayerWheel and isPortalable are also JSON keys that Scenes.Part reads
    /// straight from the same object files to choose the collider, the hinge and whether the body
    /// is kinematic.
    /// </summary>
    public bool isLaser;
    public bool isGlass;
    public bool isActivated;
    public bool isPortalLaser;
    public bool isScreadSensor;
    public bool isExitSensor;
    public bool isSaveSensor;
    public bool isViewSensor;
    public bool isUseSensor;
    /// <summary>
    /// The only integer among the data; apart from helperName and tag, every other value is a bool.
    /// </summary>
    public int sensorNo;
    public bool isPlunger;
    public bool isCrateRed;
    public bool isCrateBlue;
    public bool isCrateGreen;
    public bool isSensorRed;
    public bool isSensorBlue;
    public bool isSensorGreen;
    public bool isDoor;
    public bool isMagicDoor;
    public bool isTurner;
    public bool isDragable;
    public bool isParent;
    public bool isPortalable;
    public bool isVisible;

    /// <summary>
    /// Copies each of the 35 arguments into the field of the same name, in declaration order;
    /// callers pass them by position in exactly this order, and since 32 are bool, two swapped
    /// flags still compile and are stored under the wrong names.
    /// </summary>
    public oDat(string helperName, string tag, bool process, bool isTrigger, bool isSwitch, bool isPlayerWheel, bool isPortal, bool isPlayer, bool isMover, bool isMoverTarget, bool isPlatform, bool isLaser, bool isGlass, bool isActivated, bool isPortalLaser, bool isScreadSensor, bool isExitSensor, bool isSaveSensor, bool isViewSensor, bool isUseSensor, int sensorNo, bool isPlunger, bool isCrateRed, bool isCrateBlue, bool isCrateGreen, bool isSensorRed, bool isSensorBlue, bool isSensorGreen, bool isDoor, bool isMagicDoor, bool isTurner, bool isDragable, bool isParent, bool isPortalable, bool isVisible)
    {
        this.helperName = helperName;
        this.tag = tag;
        this.process = process;
        this.isTrigger = isTrigger;
        this.isSwitch = isSwitch;
        this.isPlayerWheel = isPlayerWheel;
        this.isPortal = isPortal;
        this.isPlayer = isPlayer;
        this.isMover = isMover;
        this.isMoverTarget = isMoverTarget;
        this.isPlatform = isPlatform;
        this.isLaser = isLaser;
        this.isGlass = isGlass;
        this.isActivated = isActivated;
        this.isPortalLaser = isPortalLaser;
        this.isScreadSensor = isScreadSensor;
        this.isExitSensor = isExitSensor;
        this.isSaveSensor = isSaveSensor;
        this.isViewSensor = isViewSensor;
        this.isUseSensor = isUseSensor;
        this.sensorNo = sensorNo;
        this.isPlunger = isPlunger;
        this.isCrateRed = isCrateRed;
        this.isCrateBlue = isCrateBlue;
        this.isCrateGreen = isCrateGreen;
        this.isSensorRed = isSensorRed;
        this.isSensorBlue = isSensorBlue;
        this.isSensorGreen = isSensorGreen;
        this.isDoor = isDoor;
        this.isMagicDoor = isMagicDoor;
        this.isTurner = isTurner;
        this.isDragable = isDragable;
        this.isParent = isParent;
        this.isPortalable = isPortalable;
        this.isVisible = isVisible;
    }
}
