/*
 * Runs the lobby's state machine as one endless coroutine that init starts. Each pass waits for
 * the end of the frame and acts on the current LOBBYSTATE. SetState clears isStateEntered, so the
 * next pass runs that state's one-time entry block. LOGIN waits for ClickLogin, then chains the
 * server requests and table loads on the static Main managers, and moves to INTRO for a user with
 * no nickname or to LOBBY otherwise. m_FirstLogin is set when a nickname is created, and it makes
 * the next lobby entry open the first-lobby talk instead of a selected character card.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

public class Lobby : MonoBehaviour
{
	private LOBBYSTATE state;
	private bool isStateEntered;
	public bool m_FirstLogin;
	/// <summary>
	/// Holds the login-click flag: ClickLogin sets it and the FSM reads and clears it.
	/// </summary>
	private EventState eventState = new EventState();

	public void SetState(LOBBYSTATE newState)
	{
		MonoBehaviour.print("ChangeLobbyState " + newState);
		// The entry block of the new state runs on the coroutine's next pass, not now.
		this.isStateEntered = false;
		this.state = newState;
	}

	public LOBBYSTATE GetState()
	{
		return this.state;
	}

	public void init()
	{
		base.StartCoroutine(this.FSM());
	}

	public void ClickLogin()
	{
		this.eventState.m_isLoginClicked = true;
	}

	private void LogOut()
	{
	}

	private void ExitApplication()
	{
	}

	private void Start()
	{
	}

	private IEnumerator FSM()
	{
		while (true)
		{
			// Waiting first means a SetState, from here or from another object, takes effect on
			// the next frame.
			yield return new WaitForEndOfFrame();
			switch (this.state)
			{
			case LOBBYSTATE.NONE:
				if (!this.isStateEntered)
				{
					this.isStateEntered = true;
					Main.st_LobbyBGWindow.SetLoadingText(string.Empty);
					// NONE only clears the loading text and hands over to LOGIN on the next frame.
					this.SetState(LOBBYSTATE.LOGIN);
				}
				break;
			case LOBBYSTATE.LOGIN:
				if (!this.isStateEntered)
				{
					this.isStateEntered = true;
					Main.st_SFXManager.PlaySound("Battle04", false, 1f);
					Main.st_LobbyBGWindow.OpenWindow();
					// A click made before the login screen opened is dropped, so only a click made
					// after entry starts the login.
					this.eventState.m_isLoginClicked = false;
					Main.st_googleAnalytics.LogScreen("Login");
					break;
				}
				if (!this.eventState.m_isLoginClicked)
				{
					break;
				}
				Main.LoginWindow.CloseWindow();
				Main.st_LobbyBGWindow.SetLoadingText("Login...");
				// Yields until the login request coroutine ends. A parse result of "1" continues
				// the login, and any other result reopens the login window for another try.
				yield return base.StartCoroutine(Main.st_PHPServerLayer.REQ_Login());
				if (Main.st_PHPServerLayer.ParseDownloadData() == "1")
				{
					Main.st_GameTableManager.LoadGameTable();
					if (Main.st_UserData.m_MaintenanceStruct.mnMaintenance == 1)
					{
						string maintenanceText = Main.st_UserData.m_MaintenanceStruct.bsb[Main.st_UserData.m_LanguageIdx];
						// The message is only queued, so the login sequence below still runs.
						Main.st_MessageBoxManager.Add_Message(GameMessageType.ExitApp, maintenanceText);
					}
					// The server's version string is read as a float, and any value above 7 queues
					// an update prompt and sets Main.bha; float.Parse throws on text that isn't a
					// number.
					if (7f < float.Parse(Main.st_UserData.m_MaintenanceStruct.mnVersion))
					{
						string updateText = ErrorList.GetErrorText(203);
						Main.st_MessageBoxManager.Add_Message(GameMessageType.UpdateApp, updateText);
						Main.bha = true;
					}
					Main.st_OptionWindow.InitVoidDefaultText();
					bool isNewUser = false;
					// Taken before the later requests and InitServerData run, and used at the end
					// to pick INTRO or LOBBY.
					if (Main.st_UserData.m_UserInfo.m_sNickName == string.Empty)
					{
						isNewUser = true;
					}
					// A clan index of -1 skips the clan info request.
					if (Main.st_UserData.m_UserInfo.m_iClanIdx != -1)
					{
						yield return base.StartCoroutine(Main.st_Clan_MyClanInfo_Window.REQ_myclaninfo());
					}
					Main.st_BattleManager.SetArtifactState(true, 0, Main.st_UserData.m_ArtifactString);
					yield return base.StartCoroutine(Main.st_CharacterManager.REQ_GetCharInven());
					Main.st_UserData.InitServerData();
					yield return base.StartCoroutine(Main.st_MailBoxWindow.REQ_GetMailList());
					yield return base.StartCoroutine(Main.st_FarmWindow.REQ_getfarminfo());
					if (isNewUser)
					{
						this.SetState(LOBBYSTATE.INTRO);
					}
					else
					{
						this.SetState(LOBBYSTATE.LOBBY);
					}
				}
				else
				{
					this.eventState.m_isLoginClicked = false;
					Main.LoginWindow.OpenWindow(false);
				}
				break;
			case LOBBYSTATE.INTRO:
				if (!this.isStateEntered)
				{
					this.isStateEntered = true;
					Main.st_SFXManager.PlaySound("Lobby", false, 1f);
					Main.st_LobbyBGWindow.CloseWindow();
					Main.LoginWindow.CloseWindow();
					// The intro talk is stage table 9999's start dialog, picked by language index.
					// The state stays INTRO until other code calls SetState.
					StageStateTable introTable = Main.st_GameTableManager.Find_SST_Table(9999);
					Main.st_TalkWindowManager.OpenWindow(TalkType.Intro, introTable.StageStartDialog[Main.st_UserData.m_LanguageIdx]);
				}
				break;
			case LOBBYSTATE.CREATENICKNAME:
				if (!this.isStateEntered)
				{
					this.isStateEntered = true;
					// Only a user still without a nickname gets the creation window. The coroutine
					// waits for creation to finish, then opens stage table 10000 as a normal
					// stage.
					if (Main.st_UserData.m_UserInfo.m_sNickName == string.Empty)
					{
						this.m_FirstLogin = true;
						Main.st_CreateNickName.OpenWindow();
						yield return base.StartCoroutine(Main.st_CreateNickName.courtnCreateNickName());
						StageStateTable firstStage = Main.st_GameTableManager.Find_SST_Table(10000);
						Main.st_Stage.m_StageType = StageType.Normal;
						Main.st_Stage.OpenStage(firstStage);
					}
				}
				break;
			case LOBBYSTATE.LOBBY:
				if (!this.isStateEntered)
				{
					this.isStateEntered = true;
					Main.st_RealtimeChatting_Window.ShowStart();
					// Memory is freed and unused assets are unloaded on every lobby entry, after a
					// login or after a stage.
					GC.Collect();
					Resources.UnloadUnusedAssets();
					Main.st_AchievementListWindow.UpdateNoticeOnly();
					Main.st_Stage.m_StageType = StageType.Normal;
					Main.st_BattleManager.Reset();
					Main.st_googleAnalytics.LogScreen("Lobby");
					Main.st_SFXManager.PlaySound("Lobby", false, 1f);
					Main.st_Stage.Clear();
					Main.st_UsePotionWindow.OpenBuffWindow();
					Main.st_LobbyWindowManager.OpenWindow();
					Main.st_LobbyBGWindow.CloseWindow();
					Main.LoginWindow.CloseWindow();
					Main.st_LobbyWindowManager.OpenWindow();
					Main.st_StageWindowManager.CloseWindow();
					Main.st_AchievementListWindow.SummitAchievement();
					Main.st_TalkWindowManager.CloseWindow();
					Main.st_Stage.SetState(GAMEROOMSTATE.NONE);
					// A first login takes precedence over a pending character card, and the card
					// index stays set for a later entry.
					if (this.m_FirstLogin)
					{
						this.m_FirstLogin = false;
						StageStateTable lobbyTalkTable = Main.st_GameTableManager.Find_SST_Table(10001);
						Main.st_TalkWindowManager.OpenWindow(TalkType.FirstLobbyTalk, lobbyTalkTable.StageStartDialog[Main.st_UserData.m_LanguageIdx]);
					}
					else if (Main.st_UserData.m_SelectedGoblinIdx != -1)
					{
						Main.st_CharCard.OpenWindow(Main.st_UserData.m_SelectedGoblinIdx);
						// Resetting to -1 makes the card open only once.
						Main.st_UserData.m_SelectedGoblinIdx = -1;
					}
					// The daily login reward of the day's first login, once.
					if (Main.st_UserData.m_LoginRewardDay > 0)
					{
						Main.st_DayRawardWindow.OpenWindow(Main.st_UserData.m_LoginRewardDay);
						Main.st_UserData.m_LoginRewardDay = 0;
					}
				}
				break;
			case LOBBYSTATE.STAGE:
				if (!this.isStateEntered)
				{
					this.isStateEntered = true;
					Main.st_LobbyWindowManager.CloseWindow();
					Main.st_StageListWindow.CloseWindow();
					Main.st_WorldMapWindow.CloseWindow();
					Main.st_DeckWindowManager.CloseWindow();
					Main.st_StageWindowManager.ShowStageIntro();
					// STAGE hides the lobby-side windows and puts the game room into READY, which
					// hands control to the stage.
					Main.st_Stage.SetState(GAMEROOMSTATE.READY);
				}
				break;
			}
		}
	}

	private void Update()
	{
	}
}
