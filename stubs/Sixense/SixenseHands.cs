// Stand-in for the Sixense (Razer Hydra) Unity plugin: which hand a controller is.
public enum SixenseHands { LEFT, RIGHT }
