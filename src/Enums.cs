// The game's own enums, with the values that PlayerCar_Script uses.
public enum eCameraAngles { Normal, BackView, topview, steeringview }

public enum egamestate { play, nonplay }

public enum eDialogs { Success, warning, Crashed, TimeOver, Paused }
