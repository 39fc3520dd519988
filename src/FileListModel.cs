/*
 * Holds one file entry's path, name parts, time and length.
 */
using UnityEngine;

public class FileListModel
{
    public string path;
    public string frontname;
    public string extname;
    public string time;
    public string filename;

    public int length;
}
