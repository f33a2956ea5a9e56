// Raised by ButtonEventHandler when its button is clicked.
public delegate void BtnEventHandle(ButtonEventHandler sender);
