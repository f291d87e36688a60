/*
 * Connects game notifications to audio, dialogs and Game. OnRegister finds the dialog objects,
 * applies the saved sound setting and then starts the game through FirstStart, so the game loop
 * depends on this mediator registering. HandleNotification plays or stops sounds using the notice
 * body as a sound id, and forwards start, restart, resume and countdown requests. It shows the
 * pause and game-over dialogs and, on quit, tears the game down, loads the menu scene and
 * unregisters itself.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using IceEngine.Extensions;
using IceEngine.Patterns;
using IceEngine.Interfaces;

using HualeAd;

public class GameMediator : Mediator
{
	private IceAudio audio;
	private CountDownShow countDown;
	private PauseDlg pause;
	private OverDlg over;
	private Loading loading;
	
	public override void OnRegister()
	{
		LocalDB.Init();
		
		// Every dialog sits under GameDlg, below /GameUI/Camera/Anchor.
		var gameDlg = GameObject.Find("/GameUI/Camera/Anchor").transform.FindChild("GameDlg");
		loading = gameDlg.FindChild("Loading").GetComponent<Loading>();
		countDown = gameDlg.FindChild("CountDown").GetComponent<CountDownShow>();
		over = gameDlg.FindChild("DlgOver").GetComponent<OverDlg>();
		pause = gameDlg.FindChild("DlgPause").GetComponent<PauseDlg>();
		
		loading.RemoveSelf();
		countDown.RemoveSelf();
		over.RemoveSelf();
		pause.RemoveSelf();
		
		// Audio is optional; each audio notice is skipped when no IceAudio is found.
		audio = Object.FindObjectOfType(typeof(IceAudio)) as IceAudio;
		if( audio!=null )
			audio.SoundOff = LocalDB.soundOff;
		Game.Instance.FirstStart();
	}
	
	public override IList<int> ListNotificationInterests()
	{
		// Only these twelve notices reach HandleNotification.
		List<int> list = new List<int>();
		list.Add((int)Global.NOTICE.NOTICE_AUDIO_PLAY);
		list.Add((int)Global.NOTICE.NOTICE_AUDIO_STOP);
		list.Add((int)Global.NOTICE.NOTICE_AUDIO_PLAY_LOOP);
		list.Add((int)Global.NOTICE.NOTICE_AUDIO_RESUMEALL);
		list.Add((int)Global.NOTICE.NOTICE_GAME_START);
		list.Add((int)Global.NOTICE.NOTICE_GAME_RESTART);
		list.Add((int)Global.NOTICE.NOTICE_COUNTDOWN);
		list.Add((int)Global.NOTICE.NOTICE_SHOW_PAUSEDLG);
		list.Add((int)Global.NOTICE.NOTICE_SHOW_GAMEOVER);
		list.Add((int)Global.NOTICE.NOTICE_PAUSE_RESUME);
		list.Add((int)Global.NOTICE.NOTICE_V_SOUND_OFF);
		list.Add((int)Global.NOTICE.NOTICE_GAME_QUIT);
		return list;
	}
	public override void HandleNotification(INotification notification)
	{
		object body = notification.Body;
		switch(notification.Name)
		{
		
#region AUDIO
		case (int)Global.NOTICE.NOTICE_AUDIO_PLAY:
			if( audio!=null )
				audio.Play((int)body);
			break;
		case (int)Global.NOTICE.NOTICE_AUDIO_STOP:
			if( audio!=null )
				audio.Stop((int)body);
			break;
		case (int)Global.NOTICE.NOTICE_AUDIO_PLAY_LOOP:
			if( audio!=null )
			{
				int val = (int)body;
				// The run loop passes 0.8 instead of 1 as the third argument.
				audio.Play(val,true,val==Global.AU_GAME.run?0.8f:1f);
			}
			break;
		case (int)Global.NOTICE.NOTICE_AUDIO_RESUMEALL:
			if( audio!=null )
			{
				audio.ResumeAll();
			}
			break;
#endregion
		case (int)Global.NOTICE.NOTICE_GAME_START:
			Game.Instance.StartGame();
			break; 
		case (int)Global.NOTICE.NOTICE_GAME_RESTART:
			Game.Instance.RestartGame();
			break; 
		case (int)Global.NOTICE.NOTICE_SHOW_PAUSEDLG:
			// The pause dialog opens only while the game-over dialog is hidden.
			if(!over.isShow())
				pause.Show();
			break; 
		case (int)Global.NOTICE.NOTICE_SHOW_GAMEOVER:
			// Hides any open pause dialog before showing game over.
			pause.Hide();
			over.Show();
			break; 
		case (int)Global.NOTICE.NOTICE_PAUSE_RESUME:
			Game.Instance.Resume();
			pause.Hide();
			break; 
			//-----------------系统级==========
#region 倒数
		case (int)Global.NOTICE.NOTICE_COUNTDOWN:
			countDown.Show();
			break; 
#endregion

#region 音量 
		case (int) Global.NOTICE.NOTICE_V_SOUND_OFF:
			if(audio)
			{
				audio.SoundOff = (bool)body;
				
				// Passes the same flag on to the police car.
				Game.Instance.SoundOff = (bool)body;
			}
			break;
#endregion
#region 退出
		case (int)Global.NOTICE.NOTICE_GAME_QUIT:
			
			// Clears the scene and traffic, then removes the dialogs, disables GameCamera, loads
			// the menu, saves the local data and unregisters.
			Game.Instance.Dispose();
			//没有GameOver的情况下，退出销毁
			over.RemoveSelf();
			pause.RemoveSelf();
			
			GameObject game_camera = GameObject.Find("GameCamera");
			if( game_camera!=null )
				game_camera.SetActiveRecursively(false);
			
			loading.Load("Menu");
			
			LocalDB.save();
			
			Facade.Instance.RemoveMediator(MediatorName);
		
			
			break;
#endregion
		}
	}
}
