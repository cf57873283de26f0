using UnityEngine;
public class IntroTextChangeLanguage: MonoBehaviour
{
public SpriteRenderer pSP;
public Sprite m_Sprite_Kor;
public Sprite m_Sprite_Eng;
public Sprite m_Sprite_Jap;
void Start()
{
// Values other than 0, 1 and 2 leave the sprite already assigned on pSP unchanged.
if (Main.ࢤ.ࡌ == 0)
{
pSP.sprite = m_Sprite_Kor;
}
if (Main.ࢤ.ࡌ == 1)
{
pSP.sprite = m_Sprite_Eng;
}
if (Main.ࢤ.ࡌ == 2)
{
pSP.sprite = m_Sprite_Jap;
}
}
void Update()
{
}
}
