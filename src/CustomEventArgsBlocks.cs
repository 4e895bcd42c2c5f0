/*
 * Payloads for EventManager events that carry one Block or a list of them.
 */
using System;
using System.Collections.Generic;

public class BlockEventArgs : EventArgs {
	public Block Block {
		get;
		set;
	}
}

public class MultiBlockEventArgs : EventArgs {
	public List<Block> Blocks {
		get;
		set;
	}
}
