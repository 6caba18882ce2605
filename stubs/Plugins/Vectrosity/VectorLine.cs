// Stand-in for the Vectrosity library (VectorLine, LineType, Joins): a line that holds its name, points and
// colour; Draw counts draws (no renderer).
using System.Collections.Generic;
using UnityEngine;

namespace Vectrosity
{
    public enum LineType { Continuous, Discrete }

    public enum Joins { Fill, Weld, None }

    public class VectorLine
    {
        public string name;
        public List<Vector2> points2;
        public Color32 color;
        public LineType lineType;
        public int drawCount;

        public VectorLine(string name, List<Vector2> points, Texture2D texture, float width, LineType lineType, Joins joins)
        {
            this.name = name;
            points2 = points;
            this.lineType = lineType;
            color = new Color32(255, 255, 255, 255);
        }

        public void SetColor(Color32 color)
        {
            this.color = color;
        }

        // Discrete: the 4 sides as 4 segments (8 points); Continuous: the closed outline (5 points).
        public void MakeRect(Rect rect)
        {
            Vector2[] c = { new Vector2(rect.xMin, rect.yMin), new Vector2(rect.xMax, rect.yMin), new Vector2(rect.xMax, rect.yMax), new Vector2(rect.xMin, rect.yMax) };
            points2.Clear();
            for (int i = 0; i < 4; i++)
            {
                points2.Add(c[i]);
                if (lineType == LineType.Discrete)
                    points2.Add(c[(i + 1) % 4]);
            }
            if (lineType == LineType.Continuous)
                points2.Add(c[0]);
        }

        public void Draw()
        {
            drawCount++;
        }
    }
}
