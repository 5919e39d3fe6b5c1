// The minigames whose tracks RandomLevel builds.
public enum miniGame { MineCart, Flappy }
