/*
 * Central hub for game events. Each event pairs a delegate type, a public event and a Raise method
 * that wraps its arguments in an EventArgs object and calls the subscribers synchronously, in the
 * order they subscribed. Other components reach it through the static Current reference,
 * subscribing in OnEnable and unsubscribing in OnDisable. Senders and listeners never hold
 * references to each other. They share only this object and the payload types.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class EventManager : MonoBehaviour {

	public static EventManager Current;

	public delegate void BlockAddedToPlayer(BlockEventArgs e);
	public event BlockAddedToPlayer OnBlockAddedToPlayer;
	public void RaiseBlockAddedToPlayer(Block block) {
		// Invoking an event with no subscribers would throw NullReferenceException, so each Raise
		// method checks first; with no subscribers the raise does nothing.
		if (OnBlockAddedToPlayer != null) {
			OnBlockAddedToPlayer(new BlockEventArgs(){Block = block});
		}
	}

	public delegate void BlockMoved(BlockEventArgs e);
	public event BlockMoved OnBlockMoved;
	public void RaiseBlockMoved(Block block) {
		if (OnBlockMoved != null) {
			OnBlockMoved (new BlockEventArgs () {Block = block});
		}
	}
		
	public delegate void LayersCompleted(MultiLayerEventArgs e);
	public event LayersCompleted OnLayersCompleted;
	/// <summary>
	/// The caller's list itself is handed on, not a copy, so every handler sees the same list
	/// object.
	/// </summary>
	public void RaiseLayersCompleted(List<Layer> layers) {
		if (OnLayersCompleted != null) {
			OnLayersCompleted (new MultiLayerEventArgs () {Layers = layers});
		}
	}

	public delegate void BlocksCutOff(MultiBlockEventArgs e);
	public event BlocksCutOff OnBlocksCutOff;
	public void RaiseBlocksCutOff(List<Block> blocks) {
		if (OnBlocksCutOff != null) {
			OnBlocksCutOff (new MultiBlockEventArgs () {Blocks = blocks});
		}
	}

	public delegate void ScoreChanged(ScoreChangedEventArgs e);
	public event ScoreChanged OnScoreChanged;
	/// <summary>
	/// Handlers receive the three raw parts; the combined value comes from CalculatedScore, which
	/// multiplies them on each read.
	/// </summary>
	public void RaiseScoreChanged (int score, int numLayers, int level) {
		if (OnScoreChanged != null) {
			OnScoreChanged (new ScoreChangedEventArgs () {
				Score = score,
				NumLayers = numLayers,
				Level = level
			});
		}
	}

	public delegate void LevelChanged(EventArgs e);
	public event LevelChanged OnLevelChanged;
	public void RaiseLevelChanged() {
		if (OnLevelChanged != null) {
			// A fresh empty EventArgs is built on each raise; this event carries no data.
			OnLevelChanged (new EventArgs ());
		}
	}

	public delegate void NewHighscore(EventArgs e);
	public event NewHighscore OnNewHighscore;
	public void RaiseNewHighscore() {
		if (OnNewHighscore != null) {
			OnNewHighscore (new EventArgs ());
		}
	}

	public delegate void BeforeBeginGameStart(EventArgs e);
	public event BeforeBeginGameStart OnBeforeBeginGameStart;
	public void RaiseBeforeBeginGameStart() {
		if (OnBeforeBeginGameStart != null) {
			OnBeforeBeginGameStart (new EventArgs ());
		}
	}

	public delegate void BeginGameStart(EventArgs e);
	public event BeginGameStart OnBeginGameStart;
	public void RaiseBeginGameStart() {
		if (OnBeginGameStart != null) {
			OnBeginGameStart (new EventArgs ());
		}
	}

	public delegate void BeginGameOver(MultiBlockEventArgs e);
	public event BeginGameOver OnBeginGameOver;
	public void RaiseBeginGameOver(List<Block> causingBlocks=null) {
		if (OnBeginGameOver != null) {
			OnBeginGameOver (new MultiBlockEventArgs () {
				Blocks = (causingBlocks != null ? causingBlocks : new List<Block>())
			});
		}
	}

	public delegate void GameOver(EventArgs e);
	public event GameOver OnGameOver;
	public void RaiseGameOver() {
		if (OnGameOver != null) {
			OnGameOver (new EventArgs ());
		}
	}

	public delegate void FeatureSwapNext(FeatureSwapNextEventArgs e);
	public event FeatureSwapNext OnFeatureSwapNext;
	public void RaiseFeatureSwapNext(string groupName) {
		if (OnFeatureSwapNext != null) {
			// Only the group name is sent; handlers must resolve the group themselves.
			OnFeatureSwapNext (new FeatureSwapNextEventArgs () {GroupName = groupName});
		}
	}

	public delegate void FeatureBombSelected(EventArgs e);
	public event FeatureBombSelected OnFeatureBombSelected;
	public void RaiseFeatureBombSelected() {
		if (OnFeatureBombSelected != null) {
			OnFeatureBombSelected (new EventArgs ());
		}
	}

	public delegate void FeatureBombExploded(MultiBlockEventArgs e);
	public event FeatureBombExploded OnFeatureBombExploded;
	public void RaiseFeatureBombExploded(List<Block> blocks) {
		if (OnFeatureBombExploded != null) {
			OnFeatureBombExploded (new MultiBlockEventArgs () {Blocks = blocks});
		}
	}

	public delegate void ThemeChanged(EventArgs e);
	public event ThemeChanged OnThemeChanged;
	public void RaiseThemeChanged() {
		if (OnThemeChanged != null) {
			OnThemeChanged (new EventArgs ());
		}
	}

	public delegate void DoesWantLeaderboardsChanged(EventArgs e);
	public event DoesWantLeaderboardsChanged OnDoesWantLeaderboardsChanged;
	public void RaiseDoesWantLeaderboardsChanged() {
		if (OnDoesWantLeaderboardsChanged != null) {
			OnDoesWantLeaderboardsChanged (new EventArgs ());
		}
	}

	public delegate void PurchaseComplete(PurchaseCompleteEventArgs e);
	public event PurchaseComplete OnPurchaseComplete;
	/// <summary>
	/// ProductId defaults to null; the failure paths in IAPManager pass only false, so handlers get
	/// no product id on failure.
	/// </summary>
	public void RaisePurchaseComplete(bool isSuccess, string productId=null) {
		if (OnPurchaseComplete != null) {
			OnPurchaseComplete (new PurchaseCompleteEventArgs () {IsSuccess = isSuccess, ProductId = productId});
		}
	}

	public delegate void AfterPurchaseComplete(PurchaseCompleteEventArgs e);
	public event AfterPurchaseComplete OnAfterPurchaseComplete;
	/// <summary>
	/// Unlike the other Raise methods, this one passes on the caller's args object instead of
	/// building a new one, so its handlers get the same instance the caller built.
	/// </summary>
	public void RaiseAfterPurchaseComplete(PurchaseCompleteEventArgs e) {
		if (OnAfterPurchaseComplete != null) {
			OnAfterPurchaseComplete (e);
		}
	}

	public delegate void ViewChanged(ViewChangedEventArgs e);
	public event ViewChanged OnViewChanged;
	public void RaiseViewChanged(string viewname) {
		if (OnViewChanged != null) {
			OnViewChanged (new ViewChangedEventArgs () {ViewName=viewname});
		}
	}

	public delegate void ControlSchemeChanged(EventArgs e);
	public event ControlSchemeChanged OnControlSchemeChanged;
	public void RaiseControlSchemeChanged() {
		if (OnControlSchemeChanged != null) {
			OnControlSchemeChanged (new EventArgs ());
		}
	}

	public delegate void HighestLevelIncreased(HighestLevelIncreasedEventArgs e);
	public event HighestLevelIncreased OnHighestLevelIncreased;
	public void RaiseHighestLevelIncreased(int level) {
		if (OnHighestLevelIncreased != null) {
			OnHighestLevelIncreased (new HighestLevelIncreasedEventArgs () {Level=level});
		}
	}

	void Awake() {
		// The first instance wins and Current is never reassigned. Components that subscribe in
		// their own OnEnable read Current, so this Awake must run before them.
		if (Current == null) {
			Current = this;
		}
	}

}
