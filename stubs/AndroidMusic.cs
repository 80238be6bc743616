// Stand-in for the Android music plug-in class that StopCollision keeps a field of: empty.
public class AndroidMusic { }
