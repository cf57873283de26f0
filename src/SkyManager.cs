/*
 * Tints a sky sprite and renderer and cross-fades two moon textures by the local clock hour. Start
 * fills 24 hourly keyframes of colour and texture alpha. SetCurTime sets a target hour and snaps
 * the shown hour to it. Update re-reads the system hour every 60 seconds and advances the shown
 * hour toward the target, blending between the two nearest keyframes. InitGUI must run first,
 * because Update does nothing until it has.
 */
using System;
using UnityEngine;

public class SkyManager : MonoBehaviour
{
	/// <summary>
	/// One sky colour per hour, 0 to 23, indexed by the shown hour.
	/// </summary>
	private Color32[] m_arColor = new Color32[24];

	/// <summary>
	/// Per-hour alpha keyframes; only the alpha channel is used, to set the two moon textures'
	/// opacity.
	/// </summary>
	private Color32[] m_arTexAlpha = new Color32[24];

	/// <summary>
	/// Target time in hours; it can grow past 24 through AddCurTime, so readers take it modulo 24.
	/// </summary>
	private float m_fCurTime;

	/// <summary>
	/// Hour currently drawn, kept in 0 to 24 and moved toward m_fCurTime % 24 by Update.
	/// </summary>
	private float m_fViewTime;

	private UISprite m_SkySp;

	private Renderer m_SkyRe;

	private UITexture m_SkyMoonTex;

	private UITexture m_SkyMoonTex2;

	private UILabel m_Day;

	/// <summary>
	/// Seconds left until the next resync with the system clock.
	/// </summary>
	private float m_AddSkyTime = 60f;

	public DateTime m_LastCheckTime;

	public bool m_LobbySkyBGUpdate;

	private bool isStart;

	private bool isInit;

	private GameObject m_FxSnow;

	private GameObject m_FxStarLight;

	public void InitGUI()
	{
		if (!isStart)
		{
			isStart = true;
			m_SkySp = NGUI_IDManager.FindInID<UISprite>(8001);
			m_SkyMoonTex = NGUI_IDManager.FindInID<UITexture>(8002);
			m_SkyMoonTex2 = NGUI_IDManager.FindInID<UITexture>(8005);
			m_Day = NGUI_IDManager.FindInID<UILabel>(8003);
			m_SkyRe = NGUI_IDManager.FindInID<Renderer>(8004);
			m_FxSnow = NGUI_IDManager.FindInID<Transform>(8006).gameObject;
			DateTime now = DateTime.Now;
			Main.st_SkyManager.SetCurTime(now.Hour);
			m_LastCheckTime = DateTime.Now;
			m_FxStarLight = NGUI_IDManager.FindInID<Transform>(8007).gameObject;
		}
	}

	private void Start()
	{
		m_arColor[0] = new Color32(53, 53, 53, byte.MaxValue);
		m_arColor[1] = new Color32(53, 53, 53, byte.MaxValue);
		m_arColor[2] = new Color32(53, 53, 53, byte.MaxValue);
		m_arColor[3] = new Color32(10, 10, 10, byte.MaxValue);
		m_arColor[4] = new Color32(62, 31, 56, byte.MaxValue);
		m_arColor[5] = new Color32(112, 45, 80, byte.MaxValue);
		m_arColor[6] = new Color32(191, 82, 138, byte.MaxValue);
		m_arColor[7] = new Color32(byte.MaxValue, 156, 207, byte.MaxValue);
		m_arColor[8] = new Color32(byte.MaxValue, 202, 230, byte.MaxValue);
		m_arColor[9] = new Color32(byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue);
		m_arColor[10] = new Color32(byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue);
		m_arColor[11] = new Color32(byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue);
		m_arColor[12] = new Color32(byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue);
		m_arColor[13] = new Color32(byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue);
		m_arColor[14] = new Color32(byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue);
		m_arColor[15] = new Color32(byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue);
		m_arColor[16] = new Color32(byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue);
		m_arColor[17] = new Color32(byte.MaxValue, 154, 181, byte.MaxValue);
		m_arColor[18] = new Color32(byte.MaxValue, 122, 158, byte.MaxValue);
		m_arColor[19] = new Color32(251, 92, 135, byte.MaxValue);
		m_arColor[20] = new Color32(148, 75, 134, byte.MaxValue);
		m_arColor[21] = new Color32(53, 53, 53, byte.MaxValue);
		m_arColor[22] = new Color32(53, 53, 53, byte.MaxValue);
		m_arColor[23] = new Color32(53, 53, 53, byte.MaxValue);
		m_arTexAlpha[0] = new Color32(byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue);
		m_arTexAlpha[1] = new Color32(byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue);
		m_arTexAlpha[2] = new Color32(byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue);
		m_arTexAlpha[3] = new Color32(byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue);
		m_arTexAlpha[4] = new Color32(byte.MaxValue, byte.MaxValue, byte.MaxValue, 225);
		m_arTexAlpha[5] = new Color32(byte.MaxValue, byte.MaxValue, byte.MaxValue, 200);
		m_arTexAlpha[6] = new Color32(byte.MaxValue, byte.MaxValue, byte.MaxValue, 175);
		m_arTexAlpha[7] = new Color32(byte.MaxValue, byte.MaxValue, byte.MaxValue, 80);
		m_arTexAlpha[8] = new Color32(byte.MaxValue, byte.MaxValue, byte.MaxValue, 40);
		m_arTexAlpha[9] = new Color32(byte.MaxValue, byte.MaxValue, byte.MaxValue, 20);
		m_arTexAlpha[10] = new Color32(byte.MaxValue, byte.MaxValue, byte.MaxValue, 10);
		m_arTexAlpha[11] = new Color32(byte.MaxValue, byte.MaxValue, byte.MaxValue, 5);
		m_arTexAlpha[12] = new Color32(byte.MaxValue, byte.MaxValue, byte.MaxValue, 0);
		m_arTexAlpha[13] = new Color32(byte.MaxValue, byte.MaxValue, byte.MaxValue, 5);
		m_arTexAlpha[14] = new Color32(byte.MaxValue, byte.MaxValue, byte.MaxValue, 7);
		m_arTexAlpha[15] = new Color32(byte.MaxValue, byte.MaxValue, byte.MaxValue, 15);
		m_arTexAlpha[16] = new Color32(byte.MaxValue, byte.MaxValue, byte.MaxValue, 30);
		m_arTexAlpha[17] = new Color32(byte.MaxValue, byte.MaxValue, byte.MaxValue, 100);
		m_arTexAlpha[18] = new Color32(byte.MaxValue, byte.MaxValue, byte.MaxValue, 125);
		m_arTexAlpha[19] = new Color32(byte.MaxValue, byte.MaxValue, byte.MaxValue, 150);
		m_arTexAlpha[20] = new Color32(byte.MaxValue, byte.MaxValue, byte.MaxValue, 175);
		m_arTexAlpha[21] = new Color32(byte.MaxValue, byte.MaxValue, byte.MaxValue, 200);
		m_arTexAlpha[22] = new Color32(byte.MaxValue, byte.MaxValue, byte.MaxValue, 225);
		m_arTexAlpha[23] = new Color32(byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue);
	}

	public int GetCurTime()
	{
		return (int)m_fCurTime;
	}

	/// <summary>
	/// Snaps the shown hour to the target. isInit forces Update to redraw once even though the two
	/// now match.
	/// </summary>
	public void SetCurTime(int nTime)
	{
		m_fCurTime = nTime;
		m_fViewTime = nTime % 24;
		isInit = true;
		UpdateCurDayLabel();
	}

	public void UpdateCurDayLabel()
	{
	}

	/// <summary>
	/// Adds hours to the target without wrapping; Update reduces it modulo 24.
	/// </summary>
	public void AddCurTime(float fTime)
	{
		m_fCurTime += fTime;
		UpdateCurDayLabel();
	}

	private void UpdateClicntTimeSky()
	{
		DateTime now = DateTime.Now;
		m_fCurTime = now.Hour + (float)now.Minute / 60f;
	}

	private void Update()
	{
		if (isStart)
		{
			if (base.gameObject.activeSelf)
			{
				m_AddSkyTime -= Time.deltaTime;
				if (m_AddSkyTime < 0f)
				{
					m_AddSkyTime = 60f;
					DateTime now = DateTime.Now;
					Main.st_SkyManager.SetCurTime(now.Hour);
					m_LastCheckTime = DateTime.Now;
					isInit = true;
				}
				// Once the shown hour is within 0.1 of the target and no resync is pending,
				// nothing is redrawn.
				if (Mathf.Abs(m_fCurTime % 24f - m_fViewTime) <= 0.1f && !isInit)
				{
					return;
				}
				isInit = false;
				UpdateCurDayLabel();
				// Moves at most 0.05 hours per frame, and wraps past 24 back to 0.
				m_fViewTime += Mathf.Min(Time.deltaTime * 1f, 0.05f);
				if (m_fViewTime > 24f)
				{
					m_fViewTime = 0f;
				}
				// Blends the hour below with the hour above. At 6.25 that is keys 6 and 7 with t =
				// 0.25. At 23.5 the upper key wraps to 0. At exactly 6.0 both keys are 6.
				int num2 = (int)m_fViewTime;
				int num3 = (int)(m_fViewTime + 0.99999f);
				if (num3 >= 24)
				{
					num3 = 0;
				}
				float t = m_fViewTime - (float)(int)m_fViewTime;
				m_SkySp.color = Color32.Lerp(m_arColor[num2], m_arColor[num3], t);
				m_SkyRe.material.color = Color32.Lerp(m_arColor[num2], m_arColor[num3], t);
				Color color = Color32.Lerp(m_arTexAlpha[num2], m_arTexAlpha[num3], t);
				// The two moon textures are complementary, so their alphas always sum to 1.
				m_SkyMoonTex2.alpha = 1f - color.a;
				m_SkyMoonTex.alpha = color.a;
				// Alpha is normalised to 0–1 here, so the snow effect shows when the blended key
				// alpha is below about 51 of 255, which is hours 8 to 16 in the table.
				if (color.a < 0.2f)
				{
					m_FxSnow.SetActive(true);
				}
				else
				{
					m_FxSnow.SetActive(false);
				}
			}
		}
	}
}
