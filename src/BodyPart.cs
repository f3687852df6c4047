/*
 * Steps a sprite through BodyParts as health drops, ends the interrogation at zero health, and
 * resets when an interrogation starts or ends.
 */
using UnityEngine;

[RequireComponent(typeof(SpriteRenderer))]
public class BodyPart : MonoBehaviour
{
	public int Health;
	public Sprite[] BodyParts;
	public int[] MinLifePercentage;

	private int _currentHealth;
	private int _currentThreshold;
	private SpriteRenderer _spriteRenderer;

	private void Start()
	{
		_spriteRenderer = GetComponent<SpriteRenderer>();

		Reset();

		GameEvents.OnHit 							   += Hit;
		GameEvents.OnInterrogationStarted += Reset;
		GameEvents.OnInterrogationEnded += Reset;
	}

	private void Update()
	{

	}

	private void OnDestroy()
	{
		GameEvents.OnHit 							   -= Hit;
		GameEvents.OnInterrogationStarted -= Reset;
		GameEvents.OnInterrogationEnded -= Reset;
	}

	public void Reset()
	{
		_spriteRenderer.sprite = BodyParts[0];
		_currentHealth 		   = Health;
		_currentThreshold 	   = 0;
	}

	public void Hit()
	{
		_currentHealth--;
		
		// Thresholds are compared straight with the health count, one step per hit. For example,
		// with Health 10 and thresholds {7, 3}, the hit that takes health to 6 shows BodyParts[1]
		// and health 2 shows BodyParts[2], so BodyParts needs one more entry than
		// MinLifePercentage.
		if(_currentHealth > 0 && _currentThreshold < MinLifePercentage.Length && (_currentHealth < MinLifePercentage[_currentThreshold]))
		{
			_currentThreshold 			  += 1;
			_spriteRenderer.sprite 	 = BodyParts[_currentThreshold];

			Bigfoot.Singleton<TerroristEvents>.Instance.StateChanged(_currentThreshold);
		}

		if(_currentHealth <= 0)
		{
			GameEvents.InterrogationEnded();
		}
	}
}
