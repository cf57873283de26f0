/*
 * Shows one day of a daily reward table and marks the days already claimed, animating the mark for
 * the current day. Each row's Day is compared with basecount: earlier days show the mark at once.
 * The day equal to basecount scales the mark in and fades it in, then shakes it briefly and plays
 * a sound.
 */
using UnityEngine;

public class DayRewardSlot : MonoBehaviour
{
	public UISprite	m_ItemImageSprite;
	public UILabel	m_ItemNameLabel;
	public UISprite	m_GetImageSprite;

	// Use this for initialization
	private void Start()
	{
	}

	// Update is called once per frame
	private void Update()
	{
	}

	public void SetData(DayRewardTable rtble, int basecount)
	{
		// Only reward types 0 and 1 set the icon and amount text; any other type leaves both as
		// they were.
		if( rtble.RewardType == 0 ) {
			m_ItemImageSprite.spriteName	= "ui_shop_coin4";
			m_ItemNameLabel.text	= string.Format( "{0}G", rtble.Amount );
		}
		if( rtble.RewardType == 1 ) {
			m_ItemImageSprite.spriteName	= "ui_shop_ruby3";
			m_ItemNameLabel.text	= string.Format( "{0}", rtble.Amount );
		}

		// For example, with basecount 3, days 1 and 2 show the mark, day 3 animates it, and day 4
		// is left unchanged.
		if( rtble.Day < basecount ) {
			m_GetImageSprite.gameObject.SetActive(true);
		}
		if( rtble.Day == basecount ) {
			// The mark starts at twice its size and is tweened down to normal size while its alpha
			// rises from 0 to 1 over one second.
			m_GetImageSprite.gameObject.transform.localScale = new Vector3( 2, 2, 1 );
			m_GetImageSprite.gameObject.SetActive(true);
			LeanTween.scale( m_GetImageSprite.gameObject, new Vector3(1,1,1), 1.0f ).setEase( LeanTweenType.easeInQuint );
			LeanTween.value( gameObject, 0f, 1f, 1.0f).setOnUpdate( (float t)=>{
				m_GetImageSprite.alpha = t;
			}).setEase(LeanTweenType.easeInQuint).setOnComplete(()=>{
				LeanTween.move(m_GetImageSprite.gameObject, new Vector2(0.01f,0.01f), 0.15f).setEase(LeanTweenType.easeShake).setLoopClamp().setRepeat(1);

				Main.st_SFXManager.PlaySound("Sword4", false, 1);
			  
			});
		}

	}
}
