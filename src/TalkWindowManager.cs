/*
 * Runs a scripted dialogue. OpenWindow takes a list of key=value lines, and ShowNextSpeech scans
 * forward to the next speech line, applying speaker, side, animation and required-action settings
 * on the way. Update turns clicks and auto-repeat ticks into pass requests, and SetTalkPassAction
 * accepts a request only when it matches the current speech's required action and count. Settings
 * carry over in m_TalkState from one speech to the next until OpenWindow calls Reset on it. When
 * the lines run out, the window closes and the talk type picks the next game state. InitGUI must
 * run before OpenWindow.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class TalkWindowManager : MonoBehaviour
{
    private NGUI_MyPanelManager     m_PanelManager;
    private bool                    m_bOpened;
    private TalkWindowRightFace     m_CurFace;
    private GameObject              m_SpeechObj;
    private List<string>            m_TalkList;
    private int                     m_iTalkIdx;
    private int                     m_iPrevCharIdx;
    private AnimatorLink            m_AnimatorLink;
    private GameObject              m_AniObj;
    private bool                    m_bPassNext;
    private bool                    m_bInitGUI;
    private float                   m_fAutoPassTimer;

    /// <summary>
    /// Entries 0 and 1 match the two values m_iCharSide may hold.
    /// </summary>
    private TalkWindowRightFace[]   m_Faces         = new TalkWindowRightFace[2];
    private TalkWindowState         m_TalkState     = new TalkWindowState();
    private bool                    m_bFirstSpeech  = true;
    private TalkType                m_TalkType      = TalkType.StageIntro;

    /// <summary>
    /// Resolves the panel, both face slots and the speech object by fixed NGUI ids, all of which
    /// OpenWindow and ShowNextSpeech rely on.
    /// </summary>
    public void InitGUI()
    {
        if (m_bInitGUI)
            return;

        m_bInitGUI      = true;
        m_PanelManager  = NGUI_IDManager.FindInID<NGUI_MyPanelManager>(4700);
        m_Faces[0]      = NGUI_IDManager.FindInID<TalkWindowRightFace>(4701);
        m_Faces[1]      = NGUI_IDManager.FindInID<TalkWindowRightFace>(4702);
        m_SpeechObj     = NGUI_IDManager.FindInID<Transform>(4703).gameObject;
    }

    public int GetPuzzleMatchCnt()
    {
        // Any other required action, including the default mouseclick, yields 1.
        if (m_TalkState.m_sMustNeedAction == "normalpiece")
            return m_TalkState.m_iMustNeedCount;

        return 1;
    }

    public void SetTalkPassAction(string sAction, int iValue)
    {
        if (m_TalkState.m_sMustNeedAction != sAction)
            return;

        // The action must match, and for normalpiece and settingend the count must match exactly:
        // with normalpiece^3 required, reporting 2 or 4 does not pass but 3 does. A mouseclick
        // passes with any value.
        switch (sAction)
        {
            case "mouseclick":
                m_bPassNext = true;
                break;
            case "normalpiece":
                if (iValue == m_TalkState.m_iMustNeedCount)
                    m_bPassNext = true;
                break;
            case "settingend":
                if (iValue == m_TalkState.m_iMustNeedCount)
                    m_bPassNext = true;
                break;
        }
    }

    public void OpenWindow(TalkType talkType, List<string> talkList)
    {
        m_TalkList      = talkList;
        m_TalkType      = talkType;
        m_bOpened       = true;
        m_iTalkIdx      = 0;
        m_bFirstSpeech  = true;
        m_TalkState.Reset();

        // With an empty list, ShowNextSpeech runs the end-of-talk action straight away.
        ShowNextSpeech();
        m_PanelManager.BringIn();
    }

    public void CloseWindow()
    {
        m_bOpened = false;
        m_PanelManager.Dismiss();

        if (m_AniObj != null)
            Destroy(m_AniObj);

        NGUI_IDManager.ClearSubObj(m_Faces[0].m_NPCTalkSortOrderController);
        NGUI_IDManager.ClearSubObj(m_Faces[1].m_NPCTalkSortOrderController);
    }

    private void ShowNextSpeech()
    {
        // Past the last line, the window closes first and control then goes to the state that
        // follows this talk type.
        if (m_iTalkIdx >= m_TalkList.Count)
        {
            CloseWindow();

            switch (m_TalkType)
            {
                case TalkType.Intro:
                    Main.st_Lobby.SetState(LOBBYSTATE.CREATENICKNAME);
                    break;
                case TalkType.StageIntro:
                    Main.st_Stage.SetState(GAMEROOMSTATE.PLAYING);
                    break;
                case TalkType.StageEnd:
                    // Stage index 10000 returns to the lobby instead of showing the level-up
                    // screen.
                    if (Main.st_Stage.GetCurStageTable().m_iStageIndex == 10000)
                        Main.st_Lobby.SetState(LOBBYSTATE.LOBBY);
                    else
                        Main.st_Stage.SetState(GAMEROOMSTATE.SHOWLEVELUP);
                    break;
                case TalkType.FirstLobbyTalk:
                    // A value of -1 means no goblin is waiting; the index is cleared after its
                    // card opens, so the card opens only once.
                    if (Main.st_UserData.m_SelectedGoblinIdx != -1)
                    {
                        Main.st_CharCard.OpenWindow(Main.st_UserData.m_SelectedGoblinIdx);
                        Main.st_UserData.m_SelectedGoblinIdx = -1;
                    }
                    break;
                case TalkType.TutorialTalk:
                    break;
            }
            return;
        }

        Main.st_SFXManager.PlaySound("talknext_touch", false, 1f);

        // Every speech needs one click unless a mustNeedAction line in its block says otherwise.
        m_TalkState.m_sMustNeedAction   = "mouseclick";
        m_TalkState.m_iMustNeedCount    = 1;

        // The loop consumes lines up to and including the next speech line, leaving m_iTalkIdx
        // just past the last line read. With no speech line left it reaches the end of the list,
        // and the next call closes the window.
        for (int i = m_iTalkIdx; i < m_TalkList.Count; i++)
        {
            string sLine = m_TalkList[i];
            m_iTalkIdx = i + 1;

            // Each key is found by substring, and its value is what remains after removing the key
            // and '='; for example, charindex=3 gives 3.
            if (sLine.Contains("charindex"))
                m_TalkState.m_iCharIndex = int.Parse(sLine.Replace("charindex=", string.Empty));

            if (sLine.Contains("charstate"))
                m_TalkState.m_iCharState = int.Parse(sLine.Replace("charstate=", string.Empty));

            if (sLine.Contains("charside"))
                m_TalkState.m_iCharSide = int.Parse(sLine.Replace("charside=", string.Empty));

            if (sLine.Contains("loadanifile"))
                m_TalkState.m_sLoadAniFile = sLine.Replace("loadanifile=", string.Empty);

            if (sLine.Contains("setaniname"))
                m_TalkState.m_sSetAniName = sLine.Replace("setaniname=", string.Empty);

            if (sLine.Contains("mustNeedAction"))
            {
                string sAction = sLine.Replace("mustNeedAction=", string.Empty);
                // The value splits on '^', so mustNeedAction=normalpiece^3 gives the action
                // normalpiece and the count 3; a value with no '^' throws
                // IndexOutOfRangeException.
                string[] actionParams = sAction.Split('^');
                m_TalkState.m_sMustNeedAction   = actionParams[0];
                m_TalkState.m_iMustNeedCount    = int.Parse(actionParams[1]);
            }

            if (sLine.Contains("speech"))
            {
                m_TalkState.m_sSpeech = sLine.Replace("speech=", string.Empty);
                m_iTalkIdx = i + 1;
                break;
            }
        }

        if (m_TalkState.m_sSpeech.Length <= 0)
            m_SpeechObj.SetActive(false);
        else
            m_SpeechObj.SetActive(true);

        // The first speaker becomes the baseline, so the first speech never flips sides.
        if (m_bFirstSpeech)
        {
            m_bFirstSpeech  = false;
            m_iPrevCharIdx  = m_TalkState.m_iCharIndex;
        }

        // A change of speaker flips the side between 0 and 1. The flip runs after parsing, so it
        // overrides a charside line in the same block: speaker A on side 0, then B gives side 1,
        // then B again stays on 1.
        if (m_iPrevCharIdx != m_TalkState.m_iCharIndex)
        {
            m_iPrevCharIdx = m_TalkState.m_iCharIndex;

            if (m_TalkState.m_iCharSide == 0)
                m_TalkState.m_iCharSide = 1;
            else if (m_TalkState.m_iCharSide == 1)
                m_TalkState.m_iCharSide = 0;
        }

        // m_iCharSide must be 0 or 1 here, because it indexes the two-entry face array.
        m_CurFace = m_Faces[m_TalkState.m_iCharSide];

        // The name comes from TalkTable.m_sName at UserData's m_LanguageIdx, and a missing table
        // leaves it empty.
        TalkTable talkTable = Main.st_GameTableManager.Find_TKT_Table(m_TalkState.m_iCharIndex);
        if (talkTable != null)
            m_TalkState.m_sCharName = string.Format("{0}", talkTable.m_sName[Main.st_UserData.m_LanguageIdx]);
        else
            m_TalkState.m_sCharName = string.Empty;

        if (m_TalkState.m_sLoadAniFile.Length > 0)
        {
            UnityEngine.Object aniRes = Resources.Load(m_TalkState.m_sLoadAniFile);
            if (aniRes != null)
            {
                // The instance is parented to the panel with an identity local transform, so it
                // sits inside the window.
                m_AniObj = (GameObject)Instantiate(aniRes);
                if (m_AniObj != null)
                {
                    Transform aniTrans      = m_AniObj.transform;
                    aniTrans.parent         = m_PanelManager.gameObject.transform;
                    aniTrans.localPosition  = Vector3.zero;
                    aniTrans.localRotation  = Quaternion.identity;
                    aniTrans.localScale     = Vector3.one;
                    m_AnimatorLink          = m_AniObj.GetComponent<AnimatorLink>();
                }
            }
            // Unlike the speaker fields, this is cleared after use, so a file loads once and later
            // speeches do not reload it.
            m_TalkState.m_sLoadAniFile = string.Empty;
        }

        if (m_TalkState.m_sSetAniName.Length > 0)
        {
            // A fade time of zero switches the animation state at once.
            if (m_AnimatorLink != null)
                m_AnimatorLink.m_AnimatorLink.CrossFade(m_TalkState.m_sSetAniName, 0f);

            m_TalkState.m_sSetAniName = string.Empty;
        }

        NGUI_IDManager.ClearSubObj(m_CurFace.m_NPCTalkSortOrderController);
        // The call goes through the global TalkWindowManager rather than this instance, and a
        // charindex of -1 leaves the slot empty.
        if (m_TalkState.m_iCharIndex != -1)
            Main.st_TalkWindowManager.AttachFaceObj(m_TalkState.m_iCharIndex, m_CurFace.m_NPCTalkSortOrderController);

        m_CurFace.m_CharName.text   = m_TalkState.m_sCharName;
        m_CurFace.m_Speech.text     = m_TalkState.m_sSpeech;

        // Only the current side's face window shows, and an empty speech hides both faces and the
        // speech box.
        if (m_TalkState.m_sSpeech.Length > 0)
        {
            if (m_TalkState.m_iCharSide == 0)
            {
                m_Faces[0].ShowWindow(true);
                m_Faces[1].ShowWindow(false);
            }
            else
            {
                m_Faces[0].ShowWindow(false);
                m_Faces[1].ShowWindow(true);
            }
            m_SpeechObj.SetActive(true);
        }
        else
        {
            m_SpeechObj.SetActive(false);
            m_Faces[0].ShowWindow(false);
            m_Faces[1].ShowWindow(false);
        }
    }

    /// <summary>
    /// Instantiates the face prefab from the talk table's path under parentObj with an identity
    /// local transform. An index of -1, a missing table or an empty path attaches nothing.
    /// </summary>
    public void AttachFaceObj(int iCharIdx, GameObject parentObj)
    {
        if (iCharIdx == -1)
            return;

        TalkTable talkTable = Main.st_GameTableManager.Find_TKT_Table(iCharIdx);
        string sFacePath = string.Empty;
        if (talkTable != null)
            sFacePath = string.Format("{0}", talkTable.m_sFaceObjPath);

        if (sFacePath == string.Empty)
            return;

        GameObject faceObj = (GameObject)Instantiate(Resources.Load(sFacePath));
        if (faceObj != null)
        {
            Transform faceTrans     = faceObj.transform;
            faceTrans.parent        = parentObj.transform;
            faceTrans.localPosition = Vector3.zero;
            faceTrans.localRotation = Quaternion.identity;
            faceTrans.localScale    = Vector3.one;
        }
    }

    void Start()
    {
    }

    void Update()
    {
        if (m_bOpened)
        {
            if (Input.GetMouseButtonDown(0))
                SetTalkPassAction("mouseclick", 1);

            // Once per second, while either auto-repeat toggle is on, a click is simulated;
            // speeches that need another action still wait for it.
            m_fAutoPassTimer -= Time.deltaTime;
            if (m_fAutoPassTimer < 0f)
            {
                m_fAutoPassTimer = 1f;
                if (Main.st_AutoWindow.m_StageAutoRepeatSlot[0].m_AutoToggle.value ||
                    Main.st_AutoWindow.m_StageAutoRepeatSlot[1].m_AutoToggle.value)
                {
                    SetTalkPassAction("mouseclick", 1);
                }
            }

            // Requests only set a flag, so several requests in one frame still advance a single
            // speech.
            if (m_bPassNext)
            {
                m_bPassNext = false;
                ShowNextSpeech();
            }
        }
    }
}
