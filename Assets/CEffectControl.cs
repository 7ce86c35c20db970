/*
 * Plays particle effects by cloning inactive template objects. At Start each template's particle
 * systems are set to play on awake and the template is deactivated. StartEffect clamps the index,
 * clones that template at its pose under the same parent and activates the clone, which starts its
 * particles. Each clone gets a CAutoDestruct whose lifetime is the template's longest particle
 * duration plus start lifetime. ChildObject decides whether activation, deactivation and particle
 * lookup include children.
 */
using UnityEngine;

[AddComponentMenu("DRALAVIAEffects/EffectControl")]
public class CEffectControl : MonoBehaviour
{
	
	public GameObject[]	EffectObjects;
	public bool ChildObject = false;
	
	protected virtual void Start () 
	{
		for (int i = 0; i < EffectObjects.Length; i++)
		{
			// Set all playOnAwake to true
			ParticleSystem[] particleSystem = GetParticleSystem(EffectObjects[i]);
			if (particleSystem != null)
			{
				for (int idx = 0; idx < particleSystem.Length; idx++)
				{
					// Setting this lets each clone start emitting when StartEffect activates it.
					particleSystem[idx].playOnAwake = true;
				}
			}
			
			// Templates stay hidden so that only clones appear.
			if (ChildObject)
				EffectObjects[i].SetActiveRecursively(false);
			else
				EffectObjects[i].active = false;
		}
	}
	
	public virtual void StartEffect(int _idx)
	{
		if (EffectObjects != null)
		{
			// In case, _idx is irrelevant
			if (_idx >= EffectObjects.Length) _idx = EffectObjects.Length - 1;
			// With three effects, an index of 5 becomes 2 and -1 becomes 0.
			if (_idx < 0) _idx = 0;
			
			GameObject effectObject = DuplicateEffect(EffectObjects[_idx]);
			SetGameObjectActive(effectObject, true);
		}
	}
	
	protected virtual GameObject DuplicateEffect(GameObject _object)
	{
		GameObject result = null;
		
		if (EffectObjects != null)
		{
			result = (GameObject)Instantiate(_object, _object.transform.position, _object.transform.rotation);
			// The clone stays inactive while it is parented and given CAutoDestruct; StartEffect
			// activates it afterwards.
			SetGameObjectActive(result, false);
			result.transform.parent = _object.transform.parent;
			
			// The lifetime is measured on the template; zero, as with no particle systems, adds no
			// auto-destruct, so the clone persists.
			float lifeTime = GetTotalLifeTime(_object);
			if (lifeTime > 0)
			{
				// we are out of content, just do auto destroy
				CAutoDestruct ad = result.AddComponent<CAutoDestruct>();
				ad.LifeTime = lifeTime;
			}
		}
		
		return result;
	}
	
	protected virtual void SetGameObjectActive(GameObject _object, bool _value)
	{
		if (ChildObject)
			_object.SetActiveRecursively(_value);
		else
			_object.active = _value;
	}
	
	protected virtual ParticleSystem[] GetParticleSystem(GameObject _object)
	{
		ParticleSystem[] result = null;
		
		if (_object)
		{
			if (!ChildObject)
			{
				result = _object.GetComponents<ParticleSystem>();
			}
			else
			{
				// Children are briefly activated because GetComponentsInChildren skips inactive
				// objects by default; the object is left inactive afterwards.
				_object.SetActiveRecursively(true);
				
				ParticleSystem particleSystem = _object.GetComponent<ParticleSystem>();
				// GetComponentsInChildren also returns the root's own system, so it appears twice;
				// this changes neither the maximum lifetime nor the playOnAwake loop.
				ParticleSystem[] systems = _object.GetComponentsInChildren<ParticleSystem>();
				
				int length = 0;
				if (particleSystem) length++;
				if (systems != null) length += systems.Length;
				
				result = new ParticleSystem[length];
				
				int nIdx = 0;
				if (particleSystem)
				{
					result[0] = particleSystem;
					nIdx++;
				}
				
				for (int i = 0; i < systems.Length; i++)
				{
					result[nIdx] = systems[i];
					nIdx++;
				}
				
				_object.SetActiveRecursively(false);
			}
		}
		
		return result;
	}
	
	protected virtual float GetTotalLifeTime(GameObject _object)
	{
		float lifeTime = 0;
		float tempLifeTime = 0;
		
		ParticleSystem[] effects = GetParticleSystem(_object);
		if (effects != null)
		{
			for (int i = 0; i < effects.Length; i++)
			{
				// For example, a 2 s duration with a 1.5 s start lifetime gives 3.5 s, and the
				// longest system wins.
				tempLifeTime = effects[i].duration + effects[i].startLifetime;
				if (tempLifeTime > lifeTime) 
				{
					lifeTime = tempLifeTime;
				}
			}
		}
		
		return lifeTime;
	}
}
