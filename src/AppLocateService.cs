/*
 * Routes screen changes through locate.switchController. Title, stage select and retry all open
 * TitleController with a TitleParameter whose actionType and stage say what to show. A battle
 * opens BattleController with the stage and any stored replay. DelayTask hands an action and a
 * delay to the task-chain service.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class AppLocateService : MonoBehaviour {
	public GameKit.LocateService locate;

	public void OnFinishSlpash() {
		GoTitle () ;
	}
	
	public void OnTapBattle(int stage) {
		GoBattle(stage) ;
	}
	
	public void GoTitle() {
		Title.TitleParameter p = new Title.TitleParameter() ;
		
		locate.switchController("TitleController", p, (_isComplete) => {
		}) ;
	}
	
	public void GoSelect(int stage) {
		Title.TitleParameter p = new Title.TitleParameter() ;
		p.actionType = Title.ActionType.Select ;
		p.stage = stage ;
		
		locate.switchController("TitleController", p, (_isComplete) => {
		}) ;
	}

	public void GoRetry(int stage) {
		// Retry reaches the battle by way of TitleController with ActionType.Battle rather than
		// opening BattleController directly.
		GoBattleViaTitle(stage) ;
	}

	private void GoBattleViaTitle(int stage) {
		Title.TitleParameter p = new Title.TitleParameter() ;
		p.actionType = Title.ActionType.Battle ;
		p.stage = stage ;
		
		locate.switchController("TitleController", p, (_isComplete) => {
		}) ;
	}
	
	public void GoBattle(int stage) {
		BattleParameter p = new BattleParameter() ;
		p.Stage = stage ;
		// If no replay is stored for the stage, TryGetValue sets p.ReplayData to its default
		// value.
		Game.Instance.ReplayData.TryGetValue(stage, out p.ReplayData);
		
		locate.switchController("BattleController", p, (_isComplete) => {
		}) ;
	}
}

struct DelayTask{
	public static void Request(Action act, float delay)
	{
		// The no-op entry carries the delay and act gets 0; both go to doTaskChain as one chain.
		var taskChain = new Dictionary<Action,float>{
			{()=>{},delay},{act,0f}
		};
		GameKit.ServiceUtil.Service<GameKit.TaskChainService>().doTaskChain(taskChain);
	}
}
