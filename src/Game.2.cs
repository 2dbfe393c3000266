/*
 * Shared enums for drone parts, tools and game screens, plus a struct that pairs a generation
 * config with the World built from it.
 */
using UnityEngine;

public enum CPUClass {
    Basic,
    Advanced,
}

public enum CameraClass {
    Single,
    BlackWhite,
    Color,
}

public enum Tool {
    Cable,
    FusionReactor,
    Hammer,
    Grabbers,
    Refueler,
}

public enum GameView {
    DroneCreation,
    WarpSelection,
    DroneControl
}

public struct WorldConfigPair {
    public WorldGenConfig config;
    public World world;
}
