/*
 * Holds one user's rank index, id, name, texture and score as plain public fields.
 */
using UnityEngine;
using UnityEngine.UI;

public class InfoUser {
	public int rankIndex;
	public string id;
	public string name;
	public Texture2D image;
	public long score;
	public InfoUser(){
	}
	public override string ToString ()
	{
		// Image is left out; two spaces separate id and rank index.
		return "[InfoUser]="+name+" "+id+"  "+rankIndex+" "+score;
	}
}
