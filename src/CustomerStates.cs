/*
 * Three customer states with explicit values zero, one and two.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public enum CustomerStates {

	Queue = 0,
	Serving = 1,
	beingServed = 2

}
