// The steps a mole platform goes through.
public enum molePlatformState { Idle, Manual, preUp, MovingUp, Up, MovingDown, Down }
