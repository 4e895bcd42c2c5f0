/*
 * Event payloads for EventManager's feature-swap, highest-level and purchase events, each a plain
 * settable property bag.
 */
using System;

public class FeatureSwapNextEventArgs : EventArgs {
	public string GroupName {
		get;
		set;
	}
}

public class HighestLevelIncreasedEventArgs : EventArgs {
	public int Level {
		get;
		set;
	}
}

public class PurchaseCompleteEventArgs : EventArgs {
	public bool IsSuccess {
		get;
		set;
	}
	public string ProductId {
		get;
		set;
	}
}
