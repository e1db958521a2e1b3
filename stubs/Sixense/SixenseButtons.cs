// Stand-in for the Sixense (Razer Hydra) Unity plugin: the controller buttons.
public enum SixenseButtons { START, ONE, TWO, BUMPER }
