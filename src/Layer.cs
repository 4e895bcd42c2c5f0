/*
 * Wraps the Block components of one square ring of the grid and checks on construction that the
 * block count matches the ring's size.
 */
using System.Collections.Generic;
using System;
using System.Linq;
using UnityEngine;

public class Layer {

    // Constructor
    public Layer(Transform[] blocks) {
        this.Blocks = new List<Block>();

        blocks.Where(b => b != null).ToList().ForEach(b => {
            Blocks.Add(b.GetComponent<Block>());            
        });

        // The layer number is taken from the first non-null block. An array with no non-null
        // entries makes First throw.
        LayerNum = Blocks.First().currentLayer;

        ValidateNumBlocks();
    }

    public int LayerNum { get; set; }

    public List<Block> Blocks { get; set; }

    #region Helper

    private void ValidateNumBlocks() {
        int n = Blocks.Count;
        int shouldBe = Grid.Current.getLayerSize(LayerNum);

        // A ring holds the layer's square minus the next inner square: sizes 5 and 3 expect 25 - 9
        // = 16 blocks.
        float expecting = Mathf.Pow(shouldBe, 2) - Mathf.Pow(Grid.Current.getLayerSize(LayerNum - 1), 2);

        if (expecting != n) {
            throw new Exception("Layer expected " + expecting + " blocks but has " + n);
        }
    }


    #endregion
}
