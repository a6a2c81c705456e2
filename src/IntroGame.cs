/*
 * Intro animation: every 4 seconds after enable it swaps in a random sprite, plays the intro sound
 * and cuts to the next car animation.
 */
using UnityEngine;

public class IntroGame : MonoBehaviour
{
	private string[] ListAnimation = new string[]{ "IntroBlueCar", "IntroRedCar", "IntroGreenCar", "IntroOrangeCar" };
	private Animator m_Animator;
	public Sprite[] ListSprite;

	private SpriteRenderer m_SpriteRender;

	int count;

	// Use this for initialization
	void Start()
	{
		Init();
	}

	private void Init()
	{
		count = 0;
		m_Animator = GetComponent<Animator>();
		m_SpriteRender = GetComponent<SpriteRenderer>();
		// OnEnable has already scheduled this; that schedule is dropped so only one repeat runs.
		CancelInvoke("RandomeAnimation");
		InvokeRepeating("RandomeAnimation", 4, 4);
	}

	void OnEnable()
	{
		SoundManager.Instance.PlayOnShoot(SoundType.IntroGame);
		InvokeRepeating("RandomeAnimation", 4, 4);
	}

	private void OnDisable()
	{
		// Cancels every pending invoke, so enabling again starts a fresh 4-second schedule.
		CancelInvoke();
	}

	private void RandomeAnimation()
	{
		// count wraps within ListAnimation, so from 0 the first call plays index 1, then 2, 3, 0
		// and round again.
		count++;
		if (count >= ListAnimation.Length)
		{
			count = 0;
		}
		// The sprite is chosen at random, apart from the animation index.
		int rd = Random.Range(0, ListSprite.Length);
		m_SpriteRender.sprite = ListSprite[rd];
		SoundManager.Instance.PlayOnShoot(SoundType.IntroGame);
		// A crossfade of 0 switches state at once.
		m_Animator.CrossFade(ListAnimation[count], 0f);
	}
}
