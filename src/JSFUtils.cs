public static class JSFUtils
{
    // Twenty levels make one map node; levels 0 to 19 are node 1.
    public static int GetNodeMap(int _level)
    {
        return _level / 20 + 1;
    }
}
