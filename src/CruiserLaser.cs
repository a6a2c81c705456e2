/*
 * A Bullet whose Update is empty, so the base per-frame behaviour never runs.
 */
using UnityEngine;

public class CruiserLaser :Bullet {
	protected override void Update() {
	}
}
