/*
 * Shows one princess skill: SetData stores the table row, sets the icon sprite and fills the
 * description for the user's language, with the skill value as {0} and the effect time as {1}.
 */
using UnityEngine;

public class PrincessSkillIconInDressRoom : MonoBehaviour {

	public UISprite m_SkillIconSprite;
	public UILabel m_SkillEffectLabel;

	PrincessSkillTable m_PrincessSkillTable;

	public void SetData(PrincessSkillTable skillTable)
	{
		m_PrincessSkillTable = skillTable;

		m_SkillIconSprite.spriteName = m_PrincessSkillTable.szSkillSpriteName;
		m_SkillEffectLabel.text = string.Format(skillTable.szSkillDescription[Main.st_UserData.m_LanguageIdx],
		                                        m_PrincessSkillTable.iSkillValue,
		                                        m_PrincessSkillTable.fEffectiveTime);
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
