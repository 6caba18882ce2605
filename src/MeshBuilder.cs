/*
 * Builds quads into Unity meshes through shared static vertex, normal, UV and index lists.
 * BuildQuad appends four corners and two triangles, then CreateMesh copies the lists into a new
 * Mesh and empties them, so each mesh holds only what was added since the last build. Callers can
 * also fill Vertices, Normals, UVs and AddTriangle themselves before calling CreateMesh.
 */
using UnityEngine;
using System.Collections.Generic;public class MeshBuilder
{
    static List<Vector3> m_Vertices = new List<Vector3>();
    static List<Vector3> m_Normals = new List<Vector3>();
    static List<Vector2> m_UVs = new List<Vector2>();
    static List<int> m_indexs = new List<int>();

    //创建面片
    public static Mesh CreateFacePlane(float width, float length)
    {
        // For width 2 and length 4, the offset is (-2,-1,0), so the plane spans x -2..2 and y
        // -1..1 around the origin.
        Vector3 widthDir = Vector3.up * width;
        Vector3 lengthDir = Vector3.right * length;

        //偏移
        Vector3 offset = Vector3.zero - widthDir / 2 - lengthDir / 2;

        // lengthDir fills BuildQuad's widthDir parameter and widthDir its lengthDir, so the normal
        // there is Cross(up, right) = (0,0,-1).
        return BuildQuad(offset, lengthDir, widthDir);
    }
    //创建面片
    public static Mesh BuildQuad(Vector3 offset, Vector3 widthDir, Vector3 lengthDir)
    {
        //生成法线
        Vector3 normal = Vector3.Cross(lengthDir, widthDir).normalized;

        //顶点
        Vertices.Add(offset);        //直接使用偏移作为顶点坐标
        // UV v follows the lengthDir edge and u the widthDir edge.
        UVs.Add(new Vector2(0, 0));
        Normals.Add(normal);

        //Length
        Vertices.Add(offset + lengthDir);
        UVs.Add(new Vector2(0, 1));
        Normals.Add(normal);

        //Length+Width
        Vertices.Add(offset + lengthDir + widthDir);
        UVs.Add(new Vector2(1, 1));
        Normals.Add(normal);

        //Width
        Vertices.Add(offset + widthDir);
        UVs.Add(new Vector2(1, 0));
        Normals.Add(normal);

        //四个点   0 1 2 3 
        int index0 = Vertices.Count - 4;
        int index1 = index0 + 1;
        int index2 = index0 + 2;
        int index3 = index0 + 3;
        // Indices shift past earlier vertices: with 4 already present, this quad forms triangles
        // (4,5,6) and (4,6,7).
        AddTriangle(index0, index1, index2);
        AddTriangle(index0, index2, index3);

        //创建
        return CreateMesh();
    }
    /// <summary>
    /// 清除
    /// </summary>
    private static void ClearCaches()
    {
        m_Vertices.Clear();
        m_indexs.Clear();
        m_UVs.Clear();
        m_Normals.Clear();
    }
    public static void AddTriangle(int index0, int index1, int index2)
    {
        m_indexs.Add(index0);
        m_indexs.Add(index1);
        m_indexs.Add(index2);
    }
    public static List<Vector3> Vertices { get { return m_Vertices; } }
    public static List<Vector3> Normals { get { return m_Normals; } }
    public static List<Vector2> UVs { get { return m_UVs; } }

    public static Mesh CreateMesh()
    {
        Mesh mesh = new Mesh();
        mesh.vertices = m_Vertices.ToArray();
        mesh.triangles = m_indexs.ToArray();
        // Normals and UVs are used only when their counts match the vertex count; otherwise they
        // are dropped.
        if (m_Normals.Count == m_Vertices.Count)
            mesh.normals = m_Normals.ToArray();
        if (m_UVs.Count == m_Vertices.Count)
            mesh.uv = m_UVs.ToArray();
        mesh.RecalculateBounds();


        // Clearing here gives the next build empty lists.
        ClearCaches();

        return mesh;
    }
}
