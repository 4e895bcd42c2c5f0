/*
 * Payloads for the layer, score and view-change events raised through EventManager.
 */
using System;
using System.Collections.Generic;

public class LayerEventArgs : EventArgs {
	public Layer Layer {
		get;
		set;
	}
}

public class MultiLayerEventArgs : EventArgs {
	public List<Layer> Layers {
		get;
		set;
	}
}

public class ScoreChangedEventArgs : EventArgs {
	public int Score {
		get;
		set;
	}
	public int NumLayers {
		get;
		set;
	}
	public int Level {
		get;
		set;
	}
	/// <summary>
	/// Recomputed on each read from the three fields; e.g. Score 10, NumLayers 2 and Level 3 give
	/// 60.
	/// </summary>
	public int CalculatedScore {
		get {
			return Score * NumLayers * Level;
		}
	}
}

public class ViewChangedEventArgs : EventArgs {
	public string ViewName {
		get;
		set;
	}
}
