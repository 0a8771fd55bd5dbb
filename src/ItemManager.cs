/*
 * Spawns and recycles in-game items for one scene-wide manager. Placed items passed to
 * PushGameItem are tracked in a list, given a sprite cloned from template children of this object,
 * and destroyed one at a time or all together by Reset. Orbs, pet score items and presents instead
 * come from pools built in Start: they are handed out by finding an inactive object and returned
 * by deactivating it. Orb requests run as coroutines serialized by a shared lock flag, so Reset
 * stops them and releases the lock together.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ItemManager : MonoBehaviour {
    private static ItemManager sInstance;
    /// <summary>
    /// Items given to PushGameItem are tracked here so Reset can destroy every one of them.
    /// </summary>
    List<GameItemLogic> listGameItem = new List<GameItemLogic>();

    public GameItem gameItem;
    public MovePlayer movePlayer;
    public MovePet movePet;

    public GameObject[] moveItems;
    public GameObject goPetScoreItem;
    public GameObject goPresentItem;
    public GameObject goRandomItem;

    private List<GameObject> m_petScoreItemArray = new List<GameObject>();
    private List<GameObject> m_presentArray = new List<GameObject>();
    /// <summary>
    /// Serializes CreateOrbCoroutine runs; each waits a frame at a time until no other run is
    /// picking a pool slot.
    /// </summary>
    private bool m_bOrbArrayLock = false;
    /// <summary>
    /// The orb pool is laid out by kind: kind k takes indices k * 20 up to k * 20 + 19.
    /// </summary>
    private List<GameObject> m_orbArray = new List<GameObject>();
	private readonly int c_nMaxOrbCount = 20;
    private readonly int c_nMaxPetItemCount = 3;

    public static readonly float StoreItemDRTime = 5;
	public static readonly float GameItemDRTime = 3;

    /// <summary>
    /// Bundles both arguments, because a coroutine started by name takes a single object argument.
    /// </summary>
    private struct CreateOrbParam {
        public Vector3 vPosition;
        public OrbType eOrbType;
    }

    /// <summary>
    /// Returns the cached instance, otherwise the first ItemManager found in the scene, otherwise a
    /// new one on an empty GameObject, which then has none of its inspector references set.
    /// </summary>
    public static ItemManager GetInstance {
        get {
            if (sInstance == null) {
                sInstance = FindObjectOfType(typeof(ItemManager)) as ItemManager;
            }

            if (sInstance == null) {
                GameObject container = new GameObject("ItemManager");
                sInstance = container.AddComponent<ItemManager>();
            }

            return sInstance;
        }
    }
    
    /// <summary>
    /// Clears the static reference so it does not outlive the play session.
    /// </summary>
    void OnApplicationQuit() {
        sInstance = null;
    }

    void Start() {
        if (sInstance == null) {
            sInstance = this;
        }

        // Four orb kinds, each pooled from the matching moveItems prefab, so moveItems needs at
        // least four entries in the same order as the OrbType values.
        for (int orbkindIdx = 0; orbkindIdx < 4; orbkindIdx++) {
            for (int orbIdx = 0; orbIdx < c_nMaxOrbCount; orbIdx++) {
                GameObject gObjOrb = Instantiate(moveItems[orbkindIdx]) as GameObject;
                gObjOrb.transform.parent = gameObject.transform;
                gObjOrb.transform.localPosition = Vector3.zero;
                gObjOrb.SetActive(false);
                m_orbArray.Add(gObjOrb);
            }
        }

        for (int petItemIdx = 0; petItemIdx < c_nMaxPetItemCount; ++petItemIdx) {
            // The check is the same on every pass, so a missing prefab returns before anything is
            // added and leaves both pet pools empty.
            if (goPetScoreItem == null || goPresentItem == null) {
                return;
            }
            GameObject gObjPetScoreItem = Instantiate(goPetScoreItem) as GameObject;
            gObjPetScoreItem.transform.parent = gameObject.transform;
            gObjPetScoreItem.transform.localPosition = Vector3.zero;
            gObjPetScoreItem.SetActive(false);
            m_petScoreItemArray.Add(gObjPetScoreItem);

            GameObject gObjPetRandomItem = Instantiate(goPresentItem) as GameObject;
            gObjPetRandomItem.transform.parent = gameObject.transform;
            gObjPetRandomItem.transform.localPosition = Vector3.zero;
            gObjPetRandomItem.SetActive(false);
            m_presentArray.Add(gObjPetRandomItem);
        }
    }
    /// <summary>
    /// Marks the item as playing and swaps its "Sprite" child for a copy of the matching template
    /// child of this manager, renamed "Sprite"; the old child is only deactivated, not removed.
    /// </summary>
    public void PushGameItem(GameItemLogic newItem) {
        newItem.eGameItemState = GameItemState.Playing;
        newItem.movePlayer = movePlayer;
        listGameItem.Add(newItem);

        if (newItem.gameItemConsts.itemType == ItemType.Random) {
            newItem.transform.FindChild("Sprite").gameObject.SetActive(false);

            // A Random item becomes one of four types by which quarter of an inclusive [0, 1] roll
            // it lands in, e.g. 0.3 falls in (0.25, 0.5] and becomes Dash, and 1.0 becomes Skill;
            // DoubleScore, AutoAttack and Magnet are never picked here.
            float fRandomType = Random.Range(0f, 1f);
            if (fRandomType <= 0.25f) {
                newItem.gameItemConsts.itemType = ItemType.IncreaseRange;

                GameObject newSprite = Instantiate(transform.FindChild("IncreaseRngSprite").gameObject) as GameObject;
                newSprite.transform.parent = newItem.transform;
                newSprite.transform.localPosition = Vector3.zero;
                newSprite.name = "Sprite";
            }
            else if (fRandomType > 0.25f && fRandomType <= 0.5f) {
                newItem.gameItemConsts.itemType = ItemType.Dash;

                GameObject newSprite = Instantiate(transform.FindChild("DashSprite").gameObject) as GameObject;
                newSprite.transform.parent = newItem.transform;
                newSprite.transform.localPosition = Vector3.zero;
                newSprite.name = "Sprite";
            }
            else if (fRandomType > 0.5f && fRandomType <= 0.75f) {
                newItem.gameItemConsts.itemType = ItemType.Hide;

                GameObject newSprite = Instantiate(transform.FindChild("HideSprite").gameObject) as GameObject;
                newSprite.transform.parent = newItem.transform;
                newSprite.transform.localPosition = Vector3.zero;
                newSprite.name = "Sprite";
            }
            else if (fRandomType > 0.75f && fRandomType <= 1f) {
                newItem.gameItemConsts.itemType = ItemType.Skill;

                GameObject newSprite = Instantiate(transform.FindChild("SkillSprite").gameObject) as GameObject;
                newSprite.transform.parent = newItem.transform;
                newSprite.transform.localPosition = Vector3.zero;
                newSprite.name = "Sprite";
            }
            else
                newItem.gameItemConsts.itemType = ItemType.Orb;
        }
        else if (newItem.gameItemConsts.itemType == ItemType.IncreaseRange) {
            newItem.transform.FindChild("Sprite").gameObject.SetActive(false);

            GameObject newSprite = Instantiate(transform.FindChild("IncreaseRngSprite").gameObject) as GameObject;
            newSprite.transform.parent = newItem.transform;
            newSprite.transform.localPosition = Vector3.zero;
            newSprite.name = "Sprite";
        }
        else if (newItem.gameItemConsts.itemType == ItemType.Dash) {
            newItem.transform.FindChild("Sprite").gameObject.SetActive(false);

            GameObject newSprite = Instantiate(transform.FindChild("DashSprite").gameObject) as GameObject;
            newSprite.transform.parent = newItem.transform;
            newSprite.transform.localPosition = Vector3.zero;
            newSprite.name = "Sprite";
        }
        else if (newItem.gameItemConsts.itemType == ItemType.DoubleScore) {
            newItem.transform.FindChild("Sprite").gameObject.SetActive(false);

            GameObject newSprite = Instantiate(transform.FindChild("DSSprite").gameObject) as GameObject;
            newSprite.transform.parent = newItem.transform;
            newSprite.transform.localPosition = Vector3.zero;
            newSprite.name = "Sprite";
        }
        else if (newItem.gameItemConsts.itemType == ItemType.Hide) {
            newItem.transform.FindChild("Sprite").gameObject.SetActive(false);

            GameObject newSprite = Instantiate(transform.FindChild("HideSprite").gameObject) as GameObject;
            newSprite.transform.parent = newItem.transform;
            newSprite.transform.localPosition = Vector3.zero;
            newSprite.name = "Sprite";
        }
        else if (newItem.gameItemConsts.itemType == ItemType.Skill) {
            newItem.transform.FindChild("Sprite").gameObject.SetActive(false);

            GameObject newSprite = Instantiate(transform.FindChild("SkillSprite").gameObject) as GameObject;
            newSprite.transform.parent = newItem.transform;
            newSprite.transform.localPosition = Vector3.zero;
            newSprite.name = "Sprite";
        }

        else if (newItem.gameItemConsts.itemType == ItemType.AutoAttack) {
            newItem.transform.FindChild("Sprite").gameObject.SetActive(false);

            GameObject newSprite = Instantiate(transform.FindChild("AutoAttackSprite").gameObject) as GameObject;
            newSprite.transform.parent = newItem.transform;
            newSprite.transform.localPosition = Vector3.zero;
            newSprite.name = "Sprite";
        }
        else if (newItem.gameItemConsts.itemType == ItemType.Magnet) {
            newItem.transform.FindChild("Sprite").gameObject.SetActive(false);

            GameObject newSprite = Instantiate(transform.FindChild("MagnetSprite").gameObject) as GameObject;
            newSprite.transform.parent = newItem.transform;
            newSprite.transform.localPosition = Vector3.zero;
            newSprite.name = "Sprite";
        }
    }
    /// <summary>
    /// Destroys the whole object; pooled items use RemoveMoveItem instead.
    /// </summary>
    public void RemoveGameItem(GameItemLogic oldItem) {
        listGameItem.Remove(oldItem);
        Destroy(oldItem.gameObject);
    }

    public void Reset() {
        foreach (GameItemLogic item in listGameItem) {
            // Destroys the item's GameObject along with its component.
            Destroy(item.gameObject);
        }

        listGameItem.Clear();

        // Stopping by name ends every running orb request, and releasing the lock afterward keeps
        // later requests from waiting on a holder that no longer runs.
        StopCoroutine("CreateOrbCoroutine");
        m_bOrbArrayLock = false;
    }

    public void CreateOrb(Vector3 i_vPosition, OrbType i_eOrbType) {
        CreateOrbParam param;
        param.vPosition = i_vPosition;
        param.eOrbType = i_eOrbType;

        // Started by name so Reset can stop it with StopCoroutine using the same string.
        StartCoroutine("CreateOrbCoroutine", param);
    }

    private IEnumerator CreateOrbCoroutine(CreateOrbParam i_param) {
        // Lock
        while (m_bOrbArrayLock) {
            yield return true;
        }
        m_bOrbArrayLock = true;

        GameObject gObjOrb = null;
        // Scans only this kind's slice, e.g. OrbType value 2 searches indices 40 to 59; each
        // occupied slot costs one frame, and the lock stays held the whole time.
        int nIdx = (int)i_param.eOrbType * c_nMaxOrbCount;
        while (nIdx < ((int)i_param.eOrbType + 1) * c_nMaxOrbCount) {
            if (!m_orbArray[nIdx].activeSelf) {
                gObjOrb = m_orbArray[nIdx];
                break;
            }
            yield return true;
            ++nIdx;
        }
        // Pool exhausted: the request is dropped and the lock released so later requests can go
        // ahead.
        if (gObjOrb == null) {
            Debug.LogError("Too Many Orbs! Increase orb pool size..");
            m_bOrbArrayLock = false;
            yield break;
        }

        // Stops any iTween still running on the reused orb before it is moved and reactivated.
        iTween.Stop(gObjOrb);

        gObjOrb.SetActive(true);
        gObjOrb.transform.parent = transform;
        gObjOrb.transform.position = i_param.vPosition;
        gObjOrb.GetComponent<MoveItem>().eGameItemState = GameItemState.Playing;
        gObjOrb.GetComponent<MoveItem>().isOriginal = false;
        gObjOrb.GetComponent<MoveItem>().SetEscapePingPong();

        // Each new orb switches the pet into magnet mode.
        movePet.OnMagnetMode();

        // Unlock
        m_bOrbArrayLock = false;

    }
    /// <summary>
    /// Takes the first inactive of the three pet score items, sends it chasing the player with 10
    /// as the chase value, and switches the pet to magnet mode; when all three are active the
    /// request is logged and dropped.
    /// </summary>
    public void CreatePetOrb(Vector3 i_vPosition) {
        GameObject gObjPetOrb = null;
        for (int petItemIdx = 0; petItemIdx < c_nMaxPetItemCount; ++petItemIdx) {
            if (!m_petScoreItemArray[petItemIdx].activeSelf) {
                gObjPetOrb = m_petScoreItemArray[petItemIdx];
                break;
            }
        }
        if (gObjPetOrb == null) {
            Debug.LogError("Too Many Pet Score Items! Increase Pet Score Item pool size..");
            return;
        }

        iTween.Stop(gObjPetOrb);

        gObjPetOrb.SetActive(true);
        gObjPetOrb.transform.parent = transform;
        gObjPetOrb.transform.position = i_vPosition;
        gObjPetOrb.GetComponent<MoveItem>().eGameItemState = GameItemState.Playing;
        gObjPetOrb.GetComponent<MoveItem>().isOriginal = false;
        gObjPetOrb.GetComponent<MoveItem>().SetChaseTarget(movePlayer.gameObject, 10);
        movePet.OnMagnetMode();
    }

    /// <summary>
    /// Same pooling as CreatePetOrb over the present pool, but it uses the random-item chase and
    /// does not switch the pet to magnet mode.
    /// </summary>
    public void CreatePetRandomItem(Vector3 i_vPosition) {
        GameObject gObjPetRandomItem = null;
        for (int petItemIdx = 0; petItemIdx < c_nMaxPetItemCount; ++petItemIdx) {
            if (!m_presentArray[petItemIdx].activeSelf) {
                gObjPetRandomItem = m_presentArray[petItemIdx];
                break;
            }
        }
        if (gObjPetRandomItem == null) {
            Debug.LogError("Too Many Pet Score Items! Increase Pet Score Item pool size..");
            return;
        }

        MoveItem moveItem = gObjPetRandomItem.GetComponent<MoveItem>();
        iTween.Stop(gObjPetRandomItem);

        gObjPetRandomItem.SetActive(true);
        gObjPetRandomItem.transform.parent = transform;
        gObjPetRandomItem.transform.position = i_vPosition;
        gObjPetRandomItem.GetComponent<MoveItem>().eGameItemState = GameItemState.Playing;
        gObjPetRandomItem.GetComponent<MoveItem>().isOriginal = false;
        gObjPetRandomItem.GetComponent<MoveItem>().SetChaseRandomItemTarget(movePlayer.gameObject, 10);
    }

    /// <summary>
    /// Deactivating returns an item to its pool, since the create methods choose slots by
    /// activeSelf.
    /// </summary>
    public void RemoveMoveItem(GameObject i_goMoveItem) {
        i_goMoveItem.SetActive(false);
    }

    /// <summary>
    /// Returns every pooled orb, pet score item and present at once; items tracked through
    /// PushGameItem are handled by Reset instead.
    /// </summary>
    public void ResetMoveItem() {
        foreach (GameObject gObjOrb in m_orbArray) {
            gObjOrb.SetActive(false);
        }
        foreach (GameObject gObjPetScoreItem in m_petScoreItemArray) {
            gObjPetScoreItem.SetActive(false);
        }
        foreach(GameObject gObjPetPresent in m_presentArray) {
            gObjPetPresent.SetActive(false);
        }
    }
}
