/*
 * Runs a train enemy that rises to posUp, fires both cars' guns once it arrives, and reports its
 * death to EnemyGenerator. Each enable shows the first car, shows the last car only above player
 * level 100, mirrors posUp and the body to the side the train spawned on, and restarts the climb.
 * Update moves the train along each frame. Die normally arrives from the first car's own Die and
 * tears down the last car, the side flag and the looping sound.
 */
using UnityEngine;

public class Train : MonoBehaviour {
	public TrainMember trainFirst;
	public TrainMember trainLast;
	public GameObject trainBody;

	public Vector3 posUp;
	public bool isLeft;
    bool m_IsDie;
	private Vector3 m_PosTarget;

    float m_SpeedMove = 2f;
    bool m_IsMove;
    bool m_IsFire;

    /// <summary>
    /// Makes the very first enable silent; every later enable plays the warning and, 3 seconds on,
    /// the movement loop.
    /// </summary>
    bool m_IsFirstInit = true;

	void OnEnable() {
        // Without a BattleManager the train keeps its previous flags and moves only if it already
        // was.
        if (!BattleManager.m_Instance)
        {
            return;
        }
        int playerExp = (int)BattleManager.m_Instance.playerInfo.experience;
        int playerLvl = BattleManager.m_Instance.getPlayerLvlbyExp(playerExp);
        trainFirst.gameObject.SetActive(true);
        // For example, level 100 hides the last car and level 101 shows it.
        trainLast.gameObject.SetActive(playerLvl > 100);
        m_IsDie = false;
        m_IsMove = false;
        m_IsFire = false;
		CheckNavigate();
        MoveUp();
        PlaySoundTrainWarning();
    }

    private void PlaySoundTrainWarning() {
        if (m_IsFirstInit) {
            m_IsFirstInit = false;
            return;
        }
        SoundManager.Instance.PlayOnShoot(SoundType.TrainWarning);
        Invoke("PlaySoundTrainMovement", 3f);
    }
    private void PlaySoundTrainMovement() {
        SoundManager.Instance.PlaySoundLoop(SoundType.TrainMovement);
    }

    void Update() {
		Move();
    }

    void Move() {
        if (m_IsDie || !m_IsMove)
        {
            return;
        }
        // The exact equality holds because MoveTowards lands exactly on the target once within one
        // step. m_IsFire keeps the guns from being re-enabled on every later frame.
        if (transform.position == posUp && !m_IsFire) {
            m_IsFire = true;
            trainLast.Fire();
            trainFirst.Fire();
        }
        transform.position = Vector3.MoveTowards(transform.position, m_PosTarget, m_SpeedMove * Time.deltaTime);
    }

	public void MoveUp()
    {
        m_PosTarget = posUp;
        m_IsMove = true;
    }

    public void Die()
    {
        m_IsDie = true;
        m_IsMove = false;
        EnemyGenerator.Instance.totalTrainDestroy++;

        if (trainLast.gameObject.activeSelf)
        {
            trainLast.Die();
        }

        if (isLeft)
        {
            EnemyGenerator.Instance.existTrainLeft = false;
        }
        else
        {
            EnemyGenerator.Instance.existTrainRight = false;
        }

        // Dying within 3 seconds of the warning cancels the pending loop so it never starts.
        CancelInvoke("PlaySoundTrainMovement");
        SoundManager.Instance.StopSoundLoop();
    }
  

	private void CheckNavigate() {
		Vector3 posInit = transform.position;
		// Spawning at x -3 with posUp.x 5 gives posUp.x -5, and a body local x of 1 becomes -1.
		// The body's local z is always reset to 0.
		if (posInit.x < 0) {
			isLeft = true;
			if (posUp.x > 0) posUp.x = -posUp.x;
			Vector3 posTrainBody = trainBody.transform.localPosition;
			if (posTrainBody.x > 0) {
				trainBody.transform.localPosition = new Vector3(-trainBody.transform.localPosition.x, trainBody.transform.localPosition.y, 0);
            }
        }
		else {
			isLeft = false;
			if (posUp.x < 0) posUp.x = -posUp.x;
			Vector3 posTrainBody = trainBody.transform.localPosition;
			if (posTrainBody.x < 0) {
				trainBody.transform.localPosition = new Vector3(-trainBody.transform.localPosition.x, trainBody.transform.localPosition.y, 0);
            }
		}
	}

	public void InitDataTrain(int levelIn) {
		trainFirst.Init(levelIn);
		trainLast.Init(levelIn);
	}

}
