/*
 * At startup, swaps the renderer's sprite by the user's language index: 0, 1 or 2 picks one of
 * three sprites, and any other value keeps it.
 */
using UnityEngine;
public class IntroTextChangeLanguage: MonoBehaviour
{
public SpriteRenderer pSP;
public Sprite m_Sprite_Kor;
public Sprite m_Sprite_Eng;
public Sprite m_Sprite_Jap;
void Start()
{
if (Main.st_UserData.m_LanguageIdx == 0)
{
pSP.sprite = m_Sprite_Kor;
}
if (Main.st_UserData.m_LanguageIdx == 1)
{
pSP.sprite = m_Sprite_Eng;
}
if (Main.st_UserData.m_LanguageIdx == 2)
{
pSP.sprite = m_Sprite_Jap;
}
}
void Update()
{
}
}
