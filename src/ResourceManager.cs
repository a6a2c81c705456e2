/*
 * Holds inspector-assigned tables of sprites, colours and names for cars, drones, medals, roads,
 * gates and obstacles, and answers lookups by enum type with linear scans. Init must run once the
 * preloaded asset bundles are available. For each car, it replaces the sprites named in the table
 * with sprites found in those bundles. A lookup that misses falls back either to the first table
 * entry or to null or an empty string, depending on the method, so callers must handle both
 * outcomes.
 */
using UnityEngine;

public enum CarType
{
    default_car = 0,
    power_car = 1
}


public enum DroneType
{
    DroneBullet = 0,
    DroneSlow,
    DroneRocket,
    DroneLazer,
    DroneSniper,
    DroneHeal,
    DroneMagnet,
    DroneFlame,
    DroneSawer,
}
[System.Serializable]
public struct StrucDrone
{
    public Sprite sprite;
    public Sprite sprite_UI;
    public Sprite sprite_shadow;
    public Sprite sprite_bullet;
    public DroneType type;
}

[System.Serializable]
public struct StructBoss
{
    public Sprite spriteBody;
    public Sprite[] spriteDebris;
    public Sprite spriteBullet;
    public Sprite spriteBlood;
    public Sprite spriteAim;
    public BossType type;
    public Color32 smokeColor;
    public Color32 bloodColor;
}

/// <summary>
/// spriteName and sprite are parallel arrays: Init fills sprite[j] from spriteName[j], so sprite
/// must be at least as long as spriteName.
/// </summary>
[System.Serializable]
public struct StructCar
{
    public CarColorEnum type;
    public string[] spriteName;//0: body, 1: gun, 2: ...
    public string spriteButtonName;
    public Sprite[] sprite;//0: body, 1: gun, 2: ...
    public Sprite spriteButton;
    public Color32 sampleColor;
    public CarColorInfo colorInfo;
}

[System.Serializable]
public struct StructRoad
{
    public RoadEnum type;
    public string name;
    public Sprite sprite;
}
[System.Serializable]
public struct StructMedal
{
    public MedalEnum type;
    public string name;
    public Sprite sprite;
}


[System.Serializable]
public struct StructMaterialRoad
{
    public RoadEnum type;
    public string name;
}

public class ResourceManager : MonoBehaviour
{
    [SerializeField]
    public StructCar[] m_SpriteCars;
    StructCar[] m_ListCarColor;
    [SerializeField]
    StructMaterialRoad[] m_MaterialRoads;
    [SerializeField]
    StructRoadObstacle[] m_RoadObstacles;
    [SerializeField]
    StructRoad[] m_Gates;
    [SerializeField]
    StructMedal[] m_Medals;
    [SerializeField]
    StrucDrone[] m_Drone;
    [SerializeField]
    Sprite[] spriteBulletDroneNormal;
    [SerializeField]
    Sprite[] spriteBulletPlayer;
    [SerializeField]
    public Sprite[] spriteCardFrameFront;
    [SerializeField]
    public Sprite[] spriteCardFrameBack;
    [SerializeField]
    public Sprite[] spriteCardBG;
    [SerializeField]
    public Sprite[] spriteCardCar;
    [SerializeField]
    public Sprite[] carShadowList;
    
    public GameObject itemBuyReference;
    public GameObject gunFireSprite;
    /// <summary>
    /// Bundle types are searched in this order by GetSpriteFromAssetbundle, and the first matching
    /// sprite wins.
    /// </summary>
    public AssetBundleType[] assetBundlePreloadList;

    /// <summary>
    /// Uses each enum value's GetHashCode, which for an enum is its underlying integer, as the
    /// index into AssetBundleManager's bundle list. It then matches objects by exact name and
    /// accepts only a Sprite. Returns null when no listed bundle has such a sprite, for example
    /// when the name exists only as a texture.
    /// </summary>
    Sprite GetSpriteFromAssetbundle(string assetname)
    {
        for (int i = 0; i < assetBundlePreloadList.Length; i++)
        {
            int texIndex = assetBundlePreloadList[i].GetHashCode();
            AssetBundleInGame assetBundleInGame = AssetBundleManager.Instance.assetBundleInGame[texIndex];
            for (int j = 0; j < assetBundleInGame.objectList.Count; j++)
            {
                if (assetBundleInGame.objectList[j].name == assetname)
                {
                    if (assetBundleInGame.objectList[j] is Sprite)
                    {
                        return (assetBundleInGame.objectList[j] as Sprite);
                    }
                }
            }
        }
        return null;
    }
    

    /// <summary>
    /// Entries with an empty name keep their inspector sprite. A name found in no bundle sets the
    /// slot to null rather than keeping the old sprite.
    /// </summary>
    public void Init()
    {
        Debug.Log("Resource manager init.");

        for (int i = 0; i < m_SpriteCars.Length; i++)
        {
            for(int j = 0; j < m_SpriteCars[i].spriteName.Length; j++)
            {
                if (!string.IsNullOrEmpty(m_SpriteCars[i].spriteName[j]))
                    m_SpriteCars[i].sprite[j] = GetSpriteFromAssetbundle(m_SpriteCars[i].spriteName[j]);
            }
            if(!string.IsNullOrEmpty(m_SpriteCars[i].spriteButtonName))
                m_SpriteCars[i].spriteButton = GetSpriteFromAssetbundle(m_SpriteCars[i].spriteButtonName);
        }
    }

    /// <summary>
    /// level is 1-based: level 3 returns index 2, and level 0 or any level past the array returns
    /// index 0.
    /// </summary>
    public Sprite GetSpriteDroneBulletNormal(int level)
    {
        for (int i = 0; i < spriteBulletDroneNormal.Length; i++)
        {
            if(i == level - 1)
                return spriteBulletDroneNormal[i];
        }
        return spriteBulletDroneNormal[0];
    }
    
    public StrucDrone GetDroneSprite(DroneType type)
    {
        foreach(StrucDrone drone in m_Drone)
        {
            if (drone.type == type)
            {
                return drone;
            }
        }
        // Unknown types fall back to the first drone, while the sprite lookups below return null
        // for the same miss.
        return m_Drone[0];
    }

    public Sprite GetSpriteDroneShadowType(DroneType type)
    {
        foreach (StrucDrone drone in m_Drone)
        {
            if (drone.type == type)
            {
                return drone.sprite_shadow;
            }
        }
        return null;
    }

    public Sprite GetSpriteDroneType(DroneType type)
    {
        foreach (StrucDrone drone in m_Drone)
        {
            if(drone.type == type)
            {
                return drone.sprite;
            }
        }
        return null;
    }
    /// <summary>
    /// Falls back to the in-game sprite when no UI sprite is assigned.
    /// </summary>
    public Sprite GetSpriteDroneUIByType(DroneType type)
    {
        foreach (StrucDrone drone in m_Drone)
        {
            if (drone.type == type)
            {
                if(drone.sprite_UI == null)
                {
                    return drone.sprite;
                }
                return drone.sprite_UI;
            }
        }
        return null;
    }
    public Sprite GetMedalByType(MedalEnum type)
    {
        foreach (StructMedal medal in m_Medals)
        {
            if (medal.type == type)
            {
                return medal.sprite;
            }
        }
        return null;
    }
    public Color32 GetSampleColorByType(CarColorEnum type)
    {
        foreach (StructCar car in m_SpriteCars)
        {
            if (car.type == type)
            {
                return car.sampleColor;
            }
        }
        // An unknown car type gets the first car's sample colour.
        return m_SpriteCars[0].sampleColor;
    }
    /// <summary>
    /// side picks an index in the car's sprite array, where 0 is the body. An index past the end
    /// returns the body; an empty array or an unknown type returns null.
    /// </summary>
    public Sprite GetCarByType(CarColorEnum type, int side = 0)
    {
        foreach (StructCar car in m_SpriteCars)
        {
            if (car.type == type)
            {
                if (car.sprite.Length == 0)
                    return null;
                if (car.sprite.Length <= side) return car.sprite[0];
                return car.sprite[side];
            }
        }
        return null;
    }

    public Sprite GetButtonCarByType(CarColorEnum type)
    {
        foreach (StructCar car in m_SpriteCars)
        {
            if (car.type == type)
            {
                return car.spriteButton;
            }
        }
        return null;
    }
    /// <summary>
    /// level is 0-based here, unlike GetSpriteDroneBulletNormal; any value outside the array,
    /// negatives included, returns index 0.
    /// </summary>
    public Sprite GetBulletSpriteByLevel(int level)
    {
        if (level < 0 || level >= spriteBulletPlayer.Length)
            return spriteBulletPlayer[0];
        return spriteBulletPlayer[level];
    }
    /// <summary>
    /// Returns an empty string when the road has no entry.
    /// </summary>
    public string GetTextureNameOfRoad(RoadEnum type)
    {
        foreach (StructMaterialRoad texture in m_MaterialRoads)
        {
            if(texture.type == type)
            {
                return texture.name;
            }
        }
        return string.Empty;
    }

    public StructRoadObstacle GetRoadObstacle(RoadEnum type)
    {
        for (int i = 0; i < m_RoadObstacles.Length; i++)
        {
            StructRoadObstacle obstacle = m_RoadObstacles[i];
            if (obstacle.type == type)
            {
                return obstacle;
            }
        }

        // An unknown road gets the first obstacle set.
        return m_RoadObstacles[0];
    }

    public Sprite GetGateByType(RoadEnum type)
    {
        for (int i = 0; i < m_Gates.Length; i++)
        {
            StructRoad gate = m_Gates[i];
            if (gate.type == type)
            {
                return gate.sprite;
            }
        }
        return null;
    }

    /// <summary>
    /// A missed road falls back to the first gate's name, while GetGateByType returns null for the
    /// same miss.
    /// </summary>
    public string GetGateName(RoadEnum type)
    {
        for (int i = 0; i < m_Gates.Length; i++)
        {
            StructRoad gate = m_Gates[i];
            if (gate.type == type)
            {
                return gate.name;
            }
        }
        return m_Gates[0].name;
    }
}

[System.Serializable]
public struct StructRoadObstacle
{
    public RoadEnum type;
    public string[] textureName;
}

public enum MedalEnum
{
    Gold,
    Silver,
    Bronze,
}
