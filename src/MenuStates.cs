/*
 * Lists the menu screens, from main to credits, as serializable values.
 */
using System;

[Serializable]
public enum MenuStates {
	MAIN,
	OPTIONS,
	COLOR,
	GRAPHICS,
	GRAPHICS_ADVANCED,
	CREDITS
}
