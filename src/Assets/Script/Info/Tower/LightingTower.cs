using UnityEngine;
using Unit.Explosion;
using Unit.Enemy;

[RequireComponent(typeof(AudioSource))]
public class LightingTower : Unit.Tower.BaseTower
{
	public Transform firePoint;
	public LineRenderer myLighting;
	public BaseExplosion myExplode;

	protected EnemyController tempTarget;
	/// <summary>
	/// True while the bolt is shown; Hide and Init reset it.
	/// </summary>
	protected bool attacking;

	protected AudioSource audioSource;

	void Awake()
	{
		audioSource = GetComponent<AudioSource>();
	}

	void Start()
	{
		myLighting.sortingLayerName = "bullet";
	}

	public override void Attack()
	{
		myAnimator.SetTrigger ("attack");
		tempTarget = currentTarget;
	}

	void OnAttack()
	{
		// Does nothing when no target was stored, so no line or damage appears.
		if (tempTarget) {
			myLighting.SetPosition (0, firePoint.position);
			myLighting.SetPosition (1, tempTarget.effectPoint.position);
			myLighting.enabled = true;

			BaseExplosion a = SingletonMonoBehaviour<ExplosionSpawner>.Instance.GetExplosion(myExplode.id);
			a.transform.position = firePoint.position;
			a.Init (0f,1f);
			a.gameObject.SetActive (true);
			a.myAnimator.Play ("explosion");

			BaseExplosion b = SingletonMonoBehaviour<ExplosionSpawner>.Instance.GetExplosion(myExplode.id);
			b.transform.position = tempTarget.effectPoint.position;
			b.Init (0f,1f);
			b.gameObject.SetActive (true);
			b.myAnimator.Play ("explosion");

			tempTarget.TakeDamage (damage);
			attacking = true;
			Invoke ("Hide", 0.2f);
			audioSource.Play();
		}

	}

	protected void Hide()
	{
		myLighting.enabled = false;
		attacking = false;
	}

	/// <summary>
	/// Same targeting and reload loop as BaseTower.Update, plus the bolt tracking.
	/// </summary>
	void Update()
	{
		if (canAttack && !isDisable) {
			if (!currentTarget || currentTarget.animationState == EnemyController.AnimationState.Die ||
			   !currentTarget.isActiveAndEnabled) {
				FindTarget ();
			}

			if (isReady && currentTarget) {
				Attack ();
				isReady = false;
				Invoke ("ReadyToAttack", reloadTime);
			}
		}

		if (attacking) {
			myLighting.SetPosition (1, tempTarget.effectPoint.position);
		}
	}

	public override void Init ()
	{
		base.Init ();
		attacking = false;
	}
}
