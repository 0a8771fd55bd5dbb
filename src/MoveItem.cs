/*
 * A collectible that iTween launches along a short path through one of the three Set methods, then
 * drifts forward and bobs in a looping MoveBy tween. Each frame Update skips paused or waiting
 * play and removes the item once it falls more than 300 units behind the player. It measures
 * squared distances to the player and the pet, and lets UpdatePos pull orbs in under a magnet.
 * Once within reach in Playing state, it applies an effect chosen by itemType and hands itself to
 * ItemManager. Only non-original items start the bobbing, and only they can be picked up.
 */
using UnityEngine;

public class MoveItem : GameItemLogic
{
    public ItemType itemType;
    public MagnetMode magnetMode;

    /// <summary>
    /// Set in Start; Update does nothing until then.
    /// </summary>
    private bool m_bInitialized;
    /// <summary>
    /// Default value; SetChaseTarget replaces it with a random value.
    /// </summary>
    public int score = 3;
    /// <summary>
    /// While true, Update never starts the bobbing tween or sets m_bStartChase, so the item is
    /// never picked up.
    /// </summary>
    private bool m_bOriginal = true;

    public MoveItemType moveItemType;
    /// <summary>
    /// Turns on pickup checks and magnet pull; it is cleared on every enable.
    /// </summary>
    private bool m_bStartChase;

    private GameObject goChaseTarget;
    private GameManager m_gameManager;

    /// <summary>
    /// Path buffer used only by SetEscapePingPong; the chase setters build their own local arrays.
    /// </summary>
    private Vector3[] m_vTargetPosArray = new Vector3[3];

    private Vector3 vChaseUpdatePosition = Vector3.zero;
    private Vector3 vVelocity = Vector3.zero;

    public bool isOriginal
    {
        set { m_bOriginal = value; }
        get { return m_bOriginal; }
    }

    void Start ()
    {
        m_bInitialized = true;
	}

    void OnEnable()
    {
        if(m_gameManager == null)
        {
            m_gameManager = GameManager.GetInstance;
        }

        // A re-enabled item waits for the tween check in Update before it can be collected again.
        m_bStartChase = false;
    }

    void Update()
    {
        if (GameManager.GetInstance.ePlayerState == PlayerState.Pause || GameManager.GetInstance
            .ePlayerState == PlayerState.Wait)
            return;

        if (m_bInitialized == false)
            return;

        // No iTween component means the launch tween has finished. Under ChasePlayer the new
        // MoveBy keeps this from firing again. In newbie mode EscapePingPong adds no tween, so
        // this branch repeats every frame and only reasserts m_bStartChase.
        if (GetComponent<iTween>() == null && m_bOriginal == false)
        {
            switch (moveItemType)
            {
                case MoveItemType.ChasePlayer:
                    iTween.MoveBy(gameObject, iTween.Hash("x", -30, "y", -30, "easeType", iTween.EaseType.easeInOutQuad,
                                                    "loopType", "pingpong", "delay", 0, "Time", 0.7f));
                    m_bStartChase = true;
                    break;

                case MoveItemType.EscapePingPong:
                default:
                    if (GameManager.GetInstance.bNewbieMode == false)
                    { 
                        iTween.MoveBy(gameObject, iTween.Hash("y", -70, "easeType", iTween.EaseType.easeInOutQuad,
                                                             "loopType", "pingpong", "delay", 0, "Time", 0.7f));
                    }
                    m_bStartChase = true;
                    break;
            }
        }

        // Example: item x = 100 and player x = 450 gives -350, so the item is removed.
        if((transform.position.x - movePlayer.transform.position.x)  < -300)
        {
            Remove();
            return;
        }

        // Items this high skip the distance, magnet and pickup steps entirely.
        if (gameObject.transform.position.y >= 2500f)
            return;

        // These four values are inherited fields that UpdatePos reads during the same frame, so
        // they must be set before it runs.
        vTargetDirection = movePlayer.transform.position - transform.position;
        vPetTargetDirection = movePet.transform.position - transform.position;
        fPetTargetLength = vPetTargetDirection.sqrMagnitude;
	    fTargetLength = vTargetDirection.sqrMagnitude;

        UpdatePos();

        if (m_bStartChase == false)
            return;

        if(movePlayer && eGameItemState == GameItemState.Playing)
        {
            // Squared lengths are compared with the squared reach, so no square root is needed;
            // touching either the player or the pet counts.
            if (fTargetLength < Mathf.Pow(GlobalValue.ItemDistance + GlobalValue.PlayerBox, 2) || 
                fPetTargetLength<Mathf.Pow(GlobalValue.ItemDistance + GlobalValue.PlayerBox, 2))
            {
                ApplyItemEffect();
                // Runs whatever the player state, so an item that ApplyItemEffect ignores is still
                // consumed.
                Remove();
            }
        }
    }

    public void SetMoveItemType(MoveItemType mit = MoveItemType.EscapePingPong)
    {
        moveItemType = mit;
    }

    public void SetEscapePingPong()
    {
        PlayerState ePlayerState = GameManager.GetInstance.ePlayerState;
        moveItemType = MoveItemType.EscapePingPong;
        float fSpeed;

        // During any dash the launch uses GlobalValue.DefaultSpeed instead of the current move
        // speed, which keeps the arc length fixed.
        if (ePlayerState == PlayerState.Dash || ePlayerState == PlayerState.LastDash || ePlayerState == PlayerState.StartDash)
        {
            fSpeed = GlobalValue.DefaultSpeed;
        }
        else
        {
            fSpeed = m_gameManager.GetMoveSpeed;
        }

        if (m_gameManager.bNewbieMode == false)
        {

            // Three points at 0.225, 0.45 and 0.75 of the speed ahead, rising 58.5, 97.5 and 130.
            // With fSpeed 400 the x offsets are 90, 180 and 300.
            m_vTargetPosArray[0] = new Vector3(transform.position.x + fSpeed * 0.75f * 0.3f,
                transform.position.y + 58.5f, transform.position.z);
            m_vTargetPosArray[1] = new Vector3(transform.position.x + fSpeed * 0.75f * 0.6f,
                transform.position.y + 97.5f, transform.position.z);
            m_vTargetPosArray[2] = new Vector3(transform.position.x + fSpeed * 0.75f,
                transform.position.y + 130, transform.position.z);

            iTween.MoveTo(gameObject, iTween.Hash("path", m_vTargetPosArray, "easeType", iTween.EaseType.easeOutQuad,
                                                   "loopType", "none", "delay", 0, "Time", 0.3f));
        }
        else
        {
            // Newbie mode uses a flat hop straight ahead with no rise, matching Update, which adds
            // no bobbing in that mode.
            Vector3 chaseTargetPosition;
            chaseTargetPosition = new Vector3(transform.position.x + fSpeed  * 0.75f,
                                              transform.position.y, transform.position.z);

            iTween.MoveTo(gameObject, iTween.Hash("position", chaseTargetPosition, "easeType", iTween.EaseType.easeOutQuad,
                                                   "loopType", "none", "delay", 0, "Time", 0.3f));

        }

        // The item pops from a tenth of its size to 1.3 with a spring ease over the same 0.3 s as
        // the move.
        iTween.ScaleFrom(gameObject, iTween.Hash("x", 0.1f, "y", 0.1f));
        iTween.ScaleTo(gameObject, iTween.Hash("x", 1.3f, "y", 1.3f,
                                              "easeType", iTween.EaseType.spring, "loopType", "none", "delay", 0, "Time", 0.3f));

    }

    public void SetChaseTarget(GameObject target, float speed)
    {
        goChaseTarget = target;

        // Unity's integer Random.Range excludes the upper bound, so the score ranges from
        // nMinOrbScore to nMaxOrbScore minus one.
        int randomScore = Random.Range(MovePet.nMinOrbScore, MovePet.nMaxOrbScore);
        score = randomScore;

        GameManager gameManager = GameManager.GetInstance;
        PlayerState ePlayerState = GameManager.GetInstance.ePlayerState;
        moveItemType = MoveItemType.EscapePingPong;
        float fSpeed;


        Vector3[] m_vTargetPosArray;

        if (ePlayerState == PlayerState.Dash || ePlayerState == PlayerState.LastDash || ePlayerState == PlayerState.StartDash)
        {
            fSpeed = GlobalValue.DefaultSpeed;
        }
        else
        {
            fSpeed = gameManager.GetMoveSpeed;
        }


        m_vTargetPosArray = new Vector3[3];
        // The path ends 3× the speed ahead and 50 above the player's current height, after peaking
        // 400 above the item, over 2 s.
        m_vTargetPosArray[0] = new Vector3(transform.position.x + fSpeed * 1, transform.position.y + 400, transform.position.z);
        m_vTargetPosArray[1] = new Vector3(transform.position.x + fSpeed * 1.5f, transform.position.y + 300, transform.position.z);
        m_vTargetPosArray[1] = new Vector3(transform.position.x + fSpeed * 2.4f, transform.position.y + 150, transform.position.z);
        m_vTargetPosArray[2] = new Vector3(transform.position.x + fSpeed * 3f, movePlayer.transform.position.y + 50, transform.position.z);

        iTween.MoveTo(gameObject, iTween.Hash("path", m_vTargetPosArray, "easeType", iTween.EaseType.easeOutQuad,
                                                   "loopType", "none", "delay", 0, "Time", 2.0f));

        iTween.ScaleFrom(gameObject, iTween.Hash("x", 0.1f, "y", 0.1f));
        iTween.ScaleTo(gameObject, iTween.Hash("x", 1.2f, "y", 1.2f,
                                              "easeType", iTween.EaseType.spring, "loopType", "none", "delay", 0, "Time", 0.3f));

        // ChasePlayer makes Update start the diagonal bobbing once this 2 s path tween has
        // finished.
        moveItemType = MoveItemType.ChasePlayer;
    }

    /// <summary>
    /// Same arc as SetChaseTarget, but the score is kept and there is no scale tween; the scale is
    /// simply reset to 1.
    /// </summary>
    public void SetChaseRandomItemTarget(GameObject target, float speed)
    {
        goChaseTarget = target;

        GameManager gameManager = GameManager.GetInstance;
        PlayerState ePlayerState = GameManager.GetInstance.ePlayerState;
        moveItemType = MoveItemType.EscapePingPong;
        float fSpeed;

        Vector3[] m_vTargetPosArray;

        if (ePlayerState == PlayerState.Dash || ePlayerState == PlayerState.LastDash || ePlayerState == PlayerState.StartDash)
        {
            fSpeed = GlobalValue.DefaultSpeed;
        }
        else
        {
            fSpeed = gameManager.GetMoveSpeed;
        }

        m_vTargetPosArray = new Vector3[3];
        m_vTargetPosArray[0] = new Vector3(transform.position.x + fSpeed * 1, transform.position.y + 400, transform.position.z);
        m_vTargetPosArray[1] = new Vector3(transform.position.x + fSpeed * 1.5f, transform.position.y + 300, transform.position.z);
        m_vTargetPosArray[1] = new Vector3(transform.position.x + fSpeed * 2.4f, transform.position.y + 150, transform.position.z);
        m_vTargetPosArray[2] = new Vector3(transform.position.x + fSpeed * 3f, movePlayer.transform.position.y + 50, transform.position.z);


        iTween.MoveTo(gameObject, iTween.Hash("path", m_vTargetPosArray, "easeType", iTween.EaseType.easeOutQuad,
                                           "loopType", "none", "delay", 0, "Time", 2.0f));

        moveItemType = MoveItemType.ChasePlayer;

        transform.localScale = new Vector3(1,1,1);
    }
    

    private void ApplyItemEffect()
    {
        GameManager gameManager = GameManager.GetInstance;
        SoundManager soundManager = SoundManager.GetInstance;

        // Full effects apply only in Run, Fury, Dash and StartDash. LastDash grants only orb
        // score, and other states grant nothing.
        if (gameManager.ePlayerState == PlayerState.Run ||
            gameManager.ePlayerState == PlayerState.Fury || 
            gameManager.ePlayerState == PlayerState.Dash||
            gameManager.ePlayerState==PlayerState.StartDash)
        {

            if (itemType == ItemType.Orb)
            {
                // The popup shows the multiplied value, while SetDeltaScore receives the raw
                // score. Example: score 3 with furyMultipler 2 shows 6.
                EffectManager.GetInstance.CreateSpriteEffect(SpriteEffectType.AcquireOrb,
                    transform.position, (int)(score * gameManager.furyMultipler));
                soundManager.PlaySound(SoundType.OrbGet);
                gameManager.SetDeltaScore(score, false, true);
            }
            else if(itemType == ItemType.PetScore)
            {
                // The popup shows four times the score times the multiplier, but the credited
                // amount is a fresh random roll, not score.
                EffectManager.GetInstance.CreateSpriteEffect(SpriteEffectType.AcquireOrb,
                    transform.position, (int)(score * 4 * gameManager.furyMultipler));
                soundManager.PlaySound(SoundType.OrbGet);
                int randomScore = Random.Range(MovePet.nMinOrbScore, MovePet.nMaxOrbScore);
                gameManager.SetDeltaScore(randomScore, false, true);
            }

            else if (itemType == ItemType.Present)
            {
                soundManager.PlaySound(SoundType.OrbGet);
                OpenPresentItem();
            }
            else if (itemType == ItemType.Dash)
            {
                gameManager.OnDash();
            }
            else if (itemType == ItemType.IncreaseRange)
            {
                // The global flag is set before OnIncreaseRange is called; OpenPresentItem keeps
                // the same order.
                GlobalValue.bAttackAddRangeItem = true;
                gameManager.OnIncreaseRange();

                soundManager.PlaySound(SoundType.AttackRangeUp);
            }
            else if (itemType == ItemType.DoubleScore)
            {
                gameManager.OnDoubleScore();
                soundManager.PlaySound(SoundType.AttackRangeUp);
            }
            else if (itemType == ItemType.Hide)
            {
                gameManager.OnHide(GlobalValue.NormalHideTime);
            }
            else if (itemType == ItemType.Skill)
            {
                gameManager.OnSkill(true);
            }else if(itemType == ItemType.Magnet)
            {
                gameManager.OnMagnet(false);
            }
            else if(itemType == ItemType.AutoAttack)
            {
                gameManager.OnAutoAttack(false);
            }

        }
        else if(gameManager.ePlayerState == PlayerState.LastDash)
        { // 먹기는 먹는다! 돈 값이 중요함.
            if (itemType == ItemType.Orb)
            {
                EffectManager.GetInstance.CreateSpriteEffect(SpriteEffectType.AcquireOrb,
                    transform.position, (int)(score * gameManager.furyMultipler));

                soundManager.PlaySound(SoundType.OrbGet);
                gameManager.SetDeltaScore(score, false, true);
            }
        }
    }

    private void UpdatePos()
    {
        GameManager gameManager = GameManager.GetInstance;

        // bMagnet is this item's own inherited flag, so once it is set the item keeps taking this
        // branch after the global magnets end.
        if ((gameManager.bMagnet || gameManager.bPetMagnet || bMagnet == true) && m_bStartChase == true)
        {
            // Only the bobbing MoveBy is paused, so it can resume if the magnet condition lapses.
            iTween.Pause(gameObject, "MoveBy");

            // Only orbs within MagnetDistance are pulled; other items and distant orbs just stay
            // paused in place.
            if (fTargetLength < Mathf.Pow(GlobalValue.MagnetDistance, 2) && itemType == ItemType.Orb)
            {
                switch(magnetMode)
                {
                    case MagnetMode.Linear:
                    case MagnetMode.Beizer:
                    default:
                        // On first capture all tweens are stopped and the scale is reset, so no
                        // launch or bob motion fights the pull.
                        if (bFirst == false)
                        {
                            bFirst = true;
                            bMagnet = true;
                            iTween.Stop(gameObject, true);
                            transform.localScale = new Vector3(1,1,1);
                        }
                        // The player's magnet wins when both are on. The step is twice the move
                        // speed per second: speed 500 at 0.02 s gives 20 units. If neither flag is
                        // set, vNextTransPos keeps its last step.
                        if (gameManager.bMagnet)
                        {
                            vTargetDirection.Normalize();
                            vNextTransPos = vTargetDirection * (gameManager.GetMoveSpeed * Time.deltaTime * 2);
                        }
                        else if (gameManager.bPetMagnet)
                        {
                            vPetTargetDirection.Normalize();
                            vNextTransPos = vPetTargetDirection * (gameManager.GetMoveSpeed * Time.deltaTime * 2);
                        }
                        transform.Translate(vNextTransPos);

                        break;
                }
            }
        }
        else
        {
            // Without a magnet, an item that still has a tween resumes bobbing and creeps forward
            // at 0.7 of the move speed.
            if (GetComponent<iTween>() != null)
            {
                iTween.Resume(gameObject, "MoveBy");
                transform.Translate(new Vector3(gameManager.GetMoveSpeed * 0.7f * Time.deltaTime, 0, 0));
            }
        }
    }

    void OnBecameVisible()
    {
        // Toggling enabled means Update, and so pickup and removal, run only while the item is
        // rendered.
        enabled = true;
    }

    void OnBecameInvisible()
    {
        enabled = false;
    }

    public void Remove()
    {
        // ItemManager decides what happens to the object; OnEnable's reset allows it to come back
        // enabled.
        ItemManager.GetInstance.RemoveMoveItem(gameObject);
    }

    private void OpenPresentItem()
    {
        GameManager gameManager = GameManager.GetInstance;
        SoundManager soundManager = SoundManager.GetInstance;

        // The integer range 0 to 4 yields 0 to 3, giving each of the four effects a one-in-four
        // chance.
        int randomIndex = Random.Range(0, 4);

        if (randomIndex == 0)
        {
            gameManager.OnDash();
        }
        else if (randomIndex == 3)
        {
            GlobalValue.bAttackAddRangeItem = true;
            gameManager.OnIncreaseRange();

            soundManager.PlaySound(SoundType.AttackRangeUp);
        }
        else if (randomIndex == 1)
        {
            gameManager.OnHide(GlobalValue.NormalHideTime);
        }
        else if (randomIndex == 2)
        { 
            gameManager.OnSkill(true);
        }
    }
}
