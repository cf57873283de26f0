/*
 * Manages a prefab whose direct children are named effects, playing or stopping them by name.
 * Awake collects those children and the audio sources once and fixes particle sorting order and
 * volume. PlayEffect syncs the mute state with the sound option only when it has changed, then
 * restarts the matching child. SetFXSoundOnOff needs Awake to have filled m_EffectAudio.
 */
using UnityEngine;
using System.Collections.Generic;

public class EffectPack : MonoBehaviour
{
	GameObject CurEffect;
	AudioSource[] m_EffectAudio;
	List<GameObject> m_ChildObjList = new List<GameObject>();
	bool m_isAwake = true;

	bool m_isEffectSoundOn = true; // 이펙트 사운드 옵션

	void Awake()
	{
		// The flag makes repeated Awake calls no-ops so children are not added to the list twice.
		if( !m_isAwake )
			return;

		m_isAwake = false;

		// find direct children..
		Transform[] childList = this.gameObject.GetComponentsInChildren<Transform>(true);

		for( int i = 0; i < childList.Length; ++i )
		{
			// GetComponentsInChildren also returns this object and deeper descendants, so the
			// parent check keeps direct children only.
			if( childList[i].transform.parent == this.gameObject.transform )
				m_ChildObjList.Add( childList[i].gameObject );
		}

		ParticleSystem[] particles = this.gameObject.GetComponentsInChildren<ParticleSystem>(true);

		for( int i = 0; i < particles.Length; ++i )
		{
			// Every particle renderer, inactive ones included, gets the same fixed sorting order.
			particles[i].renderer.sortingOrder = 32700;
		}

		m_EffectAudio = gameObject.GetComponentsInChildren<AudioSource>(true);

		for( int i=0;i<m_EffectAudio.Length;++i )
		{
			m_EffectAudio[i].volume = 0.6f;
		}
	}

	public void StopEffects()
	{
		for( int i=0;i<m_ChildObjList.Count;++i )
		{
			m_ChildObjList[i].SetActive( false );
		}
	}

	public void SetFXSoundOnOff( bool isOn )
	{

		for( int i=0;i<m_EffectAudio.Length;++i )
		{
			m_EffectAudio[i].mute = !isOn;
		}
	}

	public void PlayEffect( string EffectName )
	{
		if( EffectName == string.Empty )
			return;

		// The cached flag avoids touching every audio source on each call; they are only re-muted
		// when the option differs from the last applied state.
		if( m_isEffectSoundOn != Main.st_OptionWindow.GetOptionOnOffState( OptionTypeIndex.SoundFx) )
		{
			SetFXSoundOnOff( Main.st_OptionWindow.GetOptionOnOffState( OptionTypeIndex.SoundFx) );
			m_isEffectSoundOn = Main.st_OptionWindow.GetOptionOnOffState( OptionTypeIndex.SoundFx);
		}
		
		// Only the first direct child with the exact name is used; no match leaves CurEffect null
		// and nothing plays.
		CurEffect = m_ChildObjList.Find( delegate( GameObject item ) {
			return item.name == EffectName;
		});

		if( CurEffect != null )
		{
			// Turning the object off before on restarts it even if it is already active.
			CurEffect.SetActive( false );
			CurEffect.SetActive( true );
		}
	}

	public void StopEffect( string EffectName )
	{
		CurEffect = m_ChildObjList.Find( delegate( GameObject item ) {
			return item.name == EffectName;
		});

		if( CurEffect != null )
		{
			CurEffect.SetActive( false );
		}
	}


	void Update()
	{
	}
}
