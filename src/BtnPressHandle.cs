// Raised by ButtonEventHandler when its button is pressed or released.
public delegate void BtnPressHandle(ButtonEventHandler sender, bool isDown);
