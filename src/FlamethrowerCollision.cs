/*
 * Turns flame particle hits into impact effects and damage over time. Awake builds four reusable
 * impact effects and derives the time between emitted particles. Each collision places the next
 * effect at the hit point, plays it with a random clip and records the Health it hit. Update keeps
 * damaging that Health only while hits keep arriving within one particle interval.
 */
using UnityEngine;
using System.Collections.Generic;

public class FlamethrowerCollision : MonoBehaviour
{
	private class FlameImpactEffect
	{
		public GameObject ImpactEffectInstance;
		public ParticleSystem [] ImpactParticles;
		public AudioSource ImpactSound;

	}
	public GameObject ImpactEffectPrefab;
	FlameImpactEffect [] impactEffects;
	int currentImpactEffect;
	
	ParticleSystem collisionParticles;
    public AudioClip [] ImpactAudioClips;

	float emmissionRate;
	float damageStartTime;
	
	Health collisionHealth;
	List<ParticleCollisionEvent> collisionEvents = new List<ParticleCollisionEvent>(16);
	
	Vector3 collisionHitLoc;
	
	float damage;
  
	void Awake()
	{		
		// Damage is applied as a per-second rate, multiplied by deltaTime in Update.
		damage = EventManager.RequestSpecialDamage(SpecialType.Flamethrower);
		
		collisionParticles = GetComponent<ParticleSystem>();
		
		impactEffects = new FlameImpactEffect[4];
		for(int i = 0; i < impactEffects.Length; ++i)
		{
			impactEffects[i] = new FlameImpactEffect();
		
			impactEffects[i].ImpactEffectInstance = EventManager.RequestSpawnProjectile(ImpactEffectPrefab);
			impactEffects[i].ImpactEffectInstance.transform.SetParent(transform);
			impactEffects[i].ImpactEffectInstance.transform.SetParent(null);
			
			impactEffects[i].ImpactSound = impactEffects[i].ImpactEffectInstance.GetComponent<AudioSource>();
			impactEffects[i].ImpactParticles = impactEffects[i].ImpactEffectInstance.GetComponentsInChildren<ParticleSystem>();
		}
		currentImpactEffect = 0;
		// Holds seconds between particles: a rate of 20 per second gives 0.05.
		emmissionRate = 1.0f / collisionParticles.emission.rate.constant;
		
		int collisionEventSize = collisionParticles.GetSafeCollisionEventSize();
		if(collisionEvents.Count < collisionEventSize)
			collisionEvents = new List<ParticleCollisionEvent>(collisionEventSize);
	}
	
    void OnParticleCollision(GameObject go)
    {
		collisionParticles.GetCollisionEvents(go, collisionEvents);
			
		// Only the first collision event places the effect.
		collisionHitLoc = collisionEvents[0].intersection;
			
		impactEffects[currentImpactEffect].ImpactEffectInstance.transform.position = collisionHitLoc;
		impactEffects[currentImpactEffect].ImpactEffectInstance.transform.LookAt(transform);
		
		for(int i = 0; i < impactEffects[currentImpactEffect].ImpactParticles.Length; ++i)
		{
			impactEffects[currentImpactEffect].ImpactParticles[i].Play();
		}
		
		impactEffects[currentImpactEffect].ImpactSound.clip = ImpactAudioClips[Random.Range(0, ImpactAudioClips.Length)];
		impactEffects[currentImpactEffect].ImpactSound.pitch = Random.Range(0.9f, 1.1f);
		impactEffects[currentImpactEffect].ImpactSound.Play();
		
		// Round-robin over the four effects (0, 1, 2, 3, 0), so a new hit reuses the oldest.
		currentImpactEffect = (currentImpactEffect + 1 >= impactEffects.Length) ? 0 : (currentImpactEffect + 1);
			
		// A hit on an object without Health clears the target, which stops damage in Update.
		collisionHealth = go.GetComponentInParent<Health>();
			
		if(collisionHealth != null)
			damageStartTime = Time.time;    
    }
	
	void Update()
	{
		if(collisionHealth == null)
			return;
		
		// Example: with a 0.05 second interval, damage stops 0.05 seconds after the last hit on
		// the target.
		if(Time.time - damageStartTime > emmissionRate)
			return;
		
		collisionHealth.Damage(damage * Time.deltaTime);
	}
}
