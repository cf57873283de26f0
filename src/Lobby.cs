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
	private EventState eventState = new EventState();

	/// <summary>
	/// Clearing the entered flag makes the FSM run the new state's one-time entry block on its next
	/// pass.
	/// </summary>
	public void SetState(LOBBYSTATE newState)
	{
		MonoBehaviour.print("ChangeLobbyState " + newState);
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
		this.eventState.ࡦ = true;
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

	/// <summary>
	/// Loops forever, one step per frame; each state runs its entry block once, then keeps being
	/// polled.
	/// </summary>
	private IEnumerator FSM()
	{
		while (true)
		{
			yield return new WaitForEndOfFrame();
			switch (this.state)
			{
			case LOBBYSTATE.NONE:
				if (!this.isStateEntered)
				{
					this.isStateEntered = true;
					Main.ࡏ.SetLoadingText(string.Empty);
					this.SetState(LOBBYSTATE.LOGIN);
				}
				break;
			case LOBBYSTATE.LOGIN:
				if (!this.isStateEntered)
				{
					this.isStateEntered = true;
					Main.ࡩ.PlaySound("Battle04", false, 1f);
					Main.ࡏ.OpenWindow();
					// The login click flag is cleared on entry so only a click made in this state
					// starts login.
					this.eventState.ࡦ = false;
					Main.bfo.LogScreen("Login");
					break;
				}
				if (!this.eventState.ࡦ)
				{
					break;
				}
				Main.ࣈ.CloseWindow();
				Main.ࡏ.SetLoadingText("Login...");
				yield return base.StartCoroutine(Main.ࡀ.REQ_Login());
				// Only result "1" continues; any other result clears the click and reopens the
				// window for a retry.
				if (Main.ࡀ.ParseDownloadData() == "1")
				{
					Main.ࢯ.LoadGameTable();
					if (Main.ࢤ.m_MaintenanceStruct.ࢶ == 1)
					{
						string maintenanceText = Main.ࢤ.m_MaintenanceStruct.bsb[Main.ࢤ.ࡌ];
						Main.bei.Add_Message(GameMessageType.ExitApp, maintenanceText);
					}
					// A version number above 7 from the server triggers the update prompt.
					if (7f < float.Parse(Main.ࢤ.m_MaintenanceStruct.ࢹ))
					{
						string updateText = ErrorList.GetErrorText(203);
						Main.bei.Add_Message(GameMessageType.UpdateApp, updateText);
						Main.bha = true;
					}
					Main.ࠕ.InitVoidDefaultText();
					bool isNewUser = false;
					// An empty nickname marks a new user, sent to the intro instead of the lobby.
					if (Main.ࢤ.m_UserInfo.ࠉ == string.Empty)
					{
						isNewUser = true;
					}
					// Clan info is only requested when the clan value is not -1.
					if (Main.ࢤ.m_UserInfo.ࡣ != -1)
					{
						yield return base.StartCoroutine(Main.bfk.REQ_myclaninfo());
					}
					Main.ࠨ.SetArtifactState(true, 0, Main.ࢤ.bsn);
					// These requests run one after another; each finishes before the next starts.
					yield return base.StartCoroutine(Main.ࡢ.REQ_GetCharInven());
					Main.ࢤ.InitServerData();
					yield return base.StartCoroutine(Main.ࡹ.REQ_GetMailList());
					yield return base.StartCoroutine(Main.ࡃ.REQ_getfarminfo());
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
					this.eventState.ࡦ = false;
					Main.ࣈ.OpenWindow(false);
				}
				break;
			case LOBBYSTATE.INTRO:
				if (!this.isStateEntered)
				{
					this.isStateEntered = true;
					Main.ࡩ.PlaySound("Lobby", false, 1f);
					Main.ࡏ.CloseWindow();
					Main.ࣈ.CloseWindow();
					StageStateTable introTable = Main.ࢯ.Find_SST_Table(9999);
					Main.ࠏ.OpenWindow(TalkType.Intro, introTable.ࢂ[Main.ࢤ.ࡌ]);
				}
				break;
			case LOBBYSTATE.CREATENICKNAME:
				if (!this.isStateEntered)
				{
					this.isStateEntered = true;
					// The nickname flow and first stage run only when no nickname exists yet.
					if (Main.ࢤ.m_UserInfo.ࠉ == string.Empty)
					{
						this.m_FirstLogin = true;
						Main.ben.OpenWindow();
						yield return base.StartCoroutine(Main.ben.courtnCreateNickName());
						StageStateTable firstStage = Main.ࢯ.Find_SST_Table(10000);
						Main.beg.m_StageType = StageType.Normal;
						Main.beg.OpenStage(firstStage);
					}
				}
				break;
			case LOBBYSTATE.LOBBY:
				if (!this.isStateEntered)
				{
					this.isStateEntered = true;
					Main.ࠓ.ShowStart();
					// Memory is collected and unused assets unloaded on each lobby entry.
					GC.Collect();
					Resources.UnloadUnusedAssets();
					Main.ࣃ.UpdateNoticeOnly();
					Main.beg.m_StageType = StageType.Normal;
					Main.ࠨ.Reset();
					Main.bfo.LogScreen("Lobby");
					Main.ࡩ.PlaySound("Lobby", false, 1f);
					Main.beg.Clear();
					Main.ࢸ.OpenBuffWindow();
					Main.ࢀ.OpenWindow();
					Main.ࡏ.CloseWindow();
					Main.ࣈ.CloseWindow();
					Main.ࢀ.OpenWindow();
					Main.beo.CloseWindow();
					Main.ࣃ.SummitAchievement();
					Main.ࠏ.CloseWindow();
					Main.beg.SetState(GAMEROOMSTATE.NONE);
					// A first login shows the first-lobby talk instead of the pending window.
					if (this.m_FirstLogin)
					{
						this.m_FirstLogin = false;
						StageStateTable lobbyTalkTable = Main.ࢯ.Find_SST_Table(10001);
						Main.ࠏ.OpenWindow(TalkType.FirstLobbyTalk, lobbyTalkTable.ࢂ[Main.ࢤ.ࡌ]);
					}
					else if (Main.ࢤ.bsu != -1)
					{
						Main.bfx.OpenWindow(Main.ࢤ.bsu);
						// Reset to -1 so the pending window opens only once.
						Main.ࢤ.bsu = -1;
					}
				}
				break;
			case LOBBYSTATE.STAGE:
				if (!this.isStateEntered)
				{
					this.isStateEntered = true;
					Main.ࢀ.CloseWindow();
					Main.bes.CloseWindow();
					Main.ber.CloseWindow();
					Main.bge.CloseWindow();
					Main.beo.ShowStageIntro();
					Main.beg.SetState(GAMEROOMSTATE.READY);
				}
				break;
			}
		}
	}

	private void Update()
	{
	}
}
