/*
 * Holds one shared, writable count that starts at 7.
 */
using UnityEngine;

public static class Pattern
{
	public static int count = 7;
}
