/*
 * Six wave modes declared on one line, numbered 0 for Default to 5 for Snipe.
 */
using UnityEngine;

public enum WaveMode { Default, Twoway, Protection, Withdraw, DefeatVehicle, Snipe }
