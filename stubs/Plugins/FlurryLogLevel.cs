// Stands in for the Flurry analytics plug-in's log level, which FlurryAndroid hands to the Java side
// as Android's log priority.
public enum FlurryLogLevel { Verbose = 2 }
