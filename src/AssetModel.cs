/*
 * Describes one downloadable asset; with no Equals override, lookups keyed by it match by
 * reference.
 */
using System;

[Serializable]
public class AssetModel
{
    public String name;
    public int id;
    public String url;
    public int version;
    public String urlMd5;
    public String ext;
    public string u3d_type;
    public override string ToString()
    {
        return string.Format("[AssetModel:{0}]", id);
    }
}
