/*
 * Orders BGObjeData entries by phase first. Within the same phase, it orders them by posY minus a
 * small adjustment derived from the sprite's height.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class objAppearCompare : IComparer{

	public int Compare(object x, object y){
		
		BGObjeData obj_x = (BGObjeData)x;
		BGObjeData obj_y = (BGObjeData)y;
		
		//フェーズが小さければ前
		int x_phase = obj_x.phase;
		int y_phase = obj_y.phase;
		
		if(x_phase != y_phase ){
			return x_phase - y_phase;
		}
		
		
		float x_posY = obj_x.posY;
		float y_posY = obj_y.posY;
		
		//自身の元のサイズの半分のy座標を算出
		float x_half = (obj_x.height / 100f * 0.293f) /2;
		float y_half = (obj_y.height / 100f * 0.293f) /2;
		
		//補正値。高さを「6）で割る
		return Comparer<float>.Default.Compare(x_posY-(x_half/6), y_posY-(y_half /6));
	}
}
