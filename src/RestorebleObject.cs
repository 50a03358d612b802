/*
 * Marks level objects with a GOType and, in Awake, an id that packs ten times x into the high 16
 * bits and ten times y into the low 16 bits.
 */
using UnityEngine;
using System;

[Flags]
public enum GOType {
	line = 0x00,
	figure = 0x02,
	truck = 0x04,
	cargo = 0x08,
	star = 0x10,
}

public class RestorebleObject:MonoBehaviour {

	public long id;
	public GOType type;

	void Awake() {
		Vector3 pos = transform.position;
		long part1 = (long)(pos.x*10) << 16 & 0xFFFF0000;
		long part2 = (long)(pos.y*10) & 0x0000FFFF;
		id = part1 + part2;
	}
}
