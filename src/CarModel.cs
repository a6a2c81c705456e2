/*
 * Builds the on-screen look of one car from saved data. Init first hides every upgrade part, then
 * shows the parts that match the levels in the static carUpgradeInfoJson entry for this car's id.
 * It also spawns hidden gun-flash objects at the active main weapon, paints the body for the
 * chosen colour, switches the per-colour effects, the lights and the left and right drone slots.
 * The static fields hold data shared by every CarModel: the current car index, user car data,
 * upgrade info and colours. BattleManager.Instance.resources and DataManager.s_Instance must exist
 * before Init is called.
 */
using System.Collections.Generic;
using UnityEngine;
[System.Serializable]
public class CarEffect
{
    public CarColorEnum color;
    public GameObject effect;
}
public class CarModel : MonoBehaviour
{
    public static int CAR_MODEL_LIMIT = 10;
    public static int s_CurrentCarModel = 0;
    public static UserCarJson s_UserCarJson = new UserCarJson();
    public static bool[] s_CarColorUnlock;
    public static CarUpgradeInfoJson carUpgradeInfoJson = new CarUpgradeInfoJson();
    public static CarColorJson carColorJson = new CarColorJson();
    //link to car info
    public CarInfo carInfo;
    //For Display
    public int id;
    public CarColorEnum colorMin;
    public CarColorEnum colorMax;

    public GameObject[] mainWeaponLevel;
    public GameObject[] sideWeaponLevel;
    public Transform[] sideWeaponPosition;
    public GameObject[] armorLevel;
    public GameObject[] specialWeaponLevel;

    public SpriteRenderer[] bodySpriteBase;//Base body we need paint
    public SpriteRenderer[] bodyColorPart;
    public SpriteRenderer[] bodySprite;//Replace by resources
    public SpriteRenderer[] droneSprite;
    public SpriteRenderer[] sideWeaponSprite;//side weapon always on rear.


    public GameObject exhaust;
    public GameObject smoke;
    public GameObject lights;
    [SerializeField] public CarEffect[] carEffect;

    public TurretInfo turret;

    public GameObject layerEffect;
    public SpriteRenderer[] colorPart;
    public ParticleSystem[] colorParticle;

    public List<GameObject> gunFire;

    public GameObject[] temporaryRenderObject;

    /// <summary>
    /// Destroys each element whose activeInHierarchy is false. That includes children of an
    /// inactive parent, not only objects switched off directly.
    /// </summary>
    void DestroyInactive(GameObject[] list)
    {
        
        for(int index = 0; index < list.Length; index++)
        {
            if (!list[index].activeInHierarchy)
            {
                Destroy(list[index]);
            }
        }
    }
    /// <summary>
    /// A color of CarColorEnum.Limit means "use the saved colour". Each flag switches one part of
    /// the set-up on or off.
    /// </summary>
    public void Init(bool showupgrade = true, bool showdrone = true, bool showlight = false, CarColorEnum color = CarColorEnum.Limit, bool showLockEffect = true, bool showColor = true, bool destroyUseless = false, bool showTurret = false)
    {
        //Reset default value 
        int i;
        // Each reset loop skips null slots, so entries destroyed through destroyUseless are
        // tolerated here.
        for (i = 0; i < mainWeaponLevel.Length; i++)
        {
            if (mainWeaponLevel[i] != null)
                mainWeaponLevel[i].gameObject.SetActive(false);
        }
        for (i = 0; i < sideWeaponLevel.Length; i++)
        {
            if (sideWeaponLevel[i] != null)
                sideWeaponLevel[i].gameObject.SetActive(false);
        }
        for (i = 0; i < armorLevel.Length; i++)
        {
            if (armorLevel[i] != null)
                armorLevel[i].gameObject.SetActive(false);
        }
        // The turret is hidden without a null check, so it must always be assigned.
        turret.gameObject.SetActive(false);

        int mainLevel;
        int sideLevel;
        int armorLevelIndex;
        int j;
        Transform chidTransform = null;
        GameObject gunFireInst = null;

        if (showupgrade)
        {
            // Saved levels count from 1, so 1 is subtracted to get an index. The main level is
            // also halved, so main 1 and 2 give index 0, and main 5 gives (5-1)/2 = 2.
            mainLevel = carUpgradeInfoJson.upgradeInfo[id].main - 1;
            mainLevel /= 2;
            sideLevel = carUpgradeInfoJson.upgradeInfo[id].side - 1;
            armorLevelIndex = carUpgradeInfoJson.upgradeInfo[id].armor - 1;

            // Old flashes are destroyed and the list is replaced, so calling Init again does not
            // pile up flash objects.
            foreach (GameObject flash in gunFire)
                Destroy(flash);
            gunFire = new List<GameObject>();
            if (mainLevel >= 0)
            {
                mainWeaponLevel[mainLevel].SetActive(true);
                // Makes one flash per direct child of the active main weapon object, with each
                // child used as a muzzle point.
                for (j = 0; j < mainWeaponLevel[mainLevel].transform.childCount; j++)
                {
                    chidTransform = mainWeaponLevel[mainLevel].transform.GetChild(j);
                    gunFireInst = Instantiate(BattleManager.Instance.resources.gunFireSprite, chidTransform.position, chidTransform.rotation);
                    gunFireInst.SetActive(false);
                    // The flash is parented to the muzzle first so the 0.16 offset runs along that
                    // muzzle's local axes. It is then moved under the car root with its world
                    // position kept.
                    gunFireInst.transform.SetParent(chidTransform);
                    gunFireInst.transform.localPosition = new Vector3(0, 0.16f, 0);
                    gunFireInst.transform.SetParent(transform);
                    gunFire.Add(gunFireInst);
                }
                
            }

            // Any side level of 1 or more turns on only the first side weapon object; higher
            // levels show nothing extra.
            if (sideLevel > -1)
            {
                sideWeaponLevel[0].SetActive(true);//upgrade dual pistol
            }

            // Armour index 0 (saved armor 1) shows no part; only index 1 and above activates one.
            if (armorLevelIndex > 0)
            {
                armorLevel[armorLevelIndex].SetActive(true);
            }

            int special = carUpgradeInfoJson.upgradeInfo[id].special;
            // The turret shows when the special level is above 0. The showTurret flag below can
            // force it on but never off.
            turret.gameObject.SetActive((special > 0));
        }
        if (showTurret)
        {
            turret.gameObject.SetActive(true);
        }
        //Update Color
        if (color == CarColorEnum.Limit)
        {
            color = (CarColorEnum)carUpgradeInfoJson.upgradeInfo[id].currentColor;
        }
        //color is not belong to car, change to minium color
        if (color < colorMin || color > colorMax)
        {
            color = colorMin;
        }

        // After the clamp the range test always holds, so only FerrariRed skips repainting and
        // keeps its current sprites. bodySprite needs at least two entries.
        if(showColor)
            if (color >= colorMin && color <= colorMax && color != CarColorEnum.FerrariRed)
            {
                bodySprite[0].sprite = BattleManager.Instance.resources.GetCarByType(color, 0);
                bodySprite[1].sprite = BattleManager.Instance.resources.GetCarByType(color, 1);
                Color32 clrTemp = BattleManager.Instance.resources.GetSampleColorByType(color);
                for (int k = 0; k < colorPart.Length; k++)
                {
                    colorPart[k].color = clrTemp;
                }
                for (int k = 0; k < bodyColorPart.Length; k++)
                {
                    bodyColorPart[k].color = clrTemp;
                }
            }
        
        //Lock effect
        for (i = 0; i < carEffect.Length; i++)
        {
            // The matching entry is switched on when its unlockEffect value is 1 or above, or when
            // showLockEffect is set. Otherwise its active state is left as it was. Every
            // non-matching entry is switched off.
            if (carEffect[i].color == color)
            {
                //if color is equal, check if unlock, if showLockEffect show always
                if (s_UserCarJson.unlockEffect[(int)color] == 1 || showLockEffect)
                    carEffect[i].effect.SetActive(true);
                else if(s_UserCarJson.unlockEffect[(int)color] > 1)
                {
                    carEffect[i].effect.SetActive(true);
                }
                else
                    Debug.Log("Locked effect");
            }
            else
            {
                carEffect[i].effect.SetActive(false);
            }
        }

        lights.SetActive(showlight);

        // All drone sprites start hidden; sprites for equipped drones are switched back on below.
        for(i = 0; i < droneSprite.Length; i++)
        {
            droneSprite[i].gameObject.SetActive(false);
        }
        // destroyUseless removes hidden upgrade parts for good, so later Init calls on this
        // instance skip them and cannot show them again.
        if (destroyUseless)
        {
            // This runs before the showdrone early return, so it still applies when drones are
            // hidden.
            DestroyInactive(mainWeaponLevel);
            DestroyInactive(sideWeaponLevel);
            DestroyInactive(armorLevel);
        }

        ///Drone left
        if (!showdrone)
        {
            // Hides the holder objects of both drone slots and ends Init, skipping the drone
            // lookups.
            droneSprite[0].gameObject.transform.parent.gameObject.SetActive(false);
            droneSprite[2].gameObject.transform.parent.gameObject.SetActive(false);
            return;
        }

        // The left slot uses droneSprite 0 for the image and 1 for the shadow, and the right slot
        // uses 2 and 3, so four entries are needed. A level of 0 or less hides the slot's holder.
        int droneLeftIndex = DataManager.s_Instance.GetCurrentDrone(DroneSide.Left);
        int droneLeftLevel = DataManager.s_Instance.GetDroneLevelByIndex(droneLeftIndex, DroneSide.Left);

        if (droneLeftLevel > 0)
        {
            droneSprite[0].gameObject.transform.parent.gameObject.SetActive(true);
            StrucDrone tempDrone = BattleManager.Instance.resources.GetDroneSprite((DroneType)droneLeftIndex);
            droneSprite[0].sprite = tempDrone.sprite_UI;
            droneSprite[0].gameObject.SetActive(true);
            droneSprite[1].sprite = tempDrone.sprite_shadow;
            droneSprite[1].gameObject.SetActive(true);
        }
        else
        {
            droneSprite[0].gameObject.transform.parent.gameObject.SetActive(false);
        }

        ///Drone right
        int droneRightIndex = DataManager.s_Instance.GetCurrentDrone(DroneSide.Right);
        int droneRightLevel = DataManager.s_Instance.GetDroneLevelByIndex(droneRightIndex, DroneSide.Right);

        if (droneRightLevel > 0)
        {
            droneSprite[2].gameObject.transform.parent.gameObject.SetActive(true);
            StrucDrone tempDrone = BattleManager.Instance.resources.GetDroneSprite((DroneType)droneRightIndex);
            droneSprite[2].sprite = tempDrone.sprite_UI;
            droneSprite[2].gameObject.SetActive(true);
            droneSprite[3].sprite = tempDrone.sprite_shadow;
            droneSprite[3].gameObject.SetActive(true);
        }
        else
        {
            droneSprite[2].gameObject.transform.parent.gameObject.SetActive(false);
        }
    }
}
