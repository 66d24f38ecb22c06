/*
 * Parses a cylinder or truncated cone attribute into a position, two radii, a height and two
 * optional tilt angles, then builds a triangle mesh of its side wall. ParseContent fills the
 * fields and then calls GenerateTriangles. Transform moves only the position and then calls
 * GenerateTriangles again, so the mesh lists are always rebuilt from the stored fields rather than
 * edited in place. Only the side surface is meshed; no cap triangles are generated.
 */
using System;
using System.Collections.Generic;
using BelleRex.Geometry.Math;

namespace exp2dae.Exp.Attributes
{
  public class ExpAttributeCylinder : ExpAttributeGeometry
  {
    /// <summary>
    /// Transform and ParseContent both replace this public field, and the Position getter returns
    /// it.
    /// </summary>
    public Point3d _Position = new Point3d();
    public Point3d Position
    {
      get { return _Position; }
    }

    public double BottomRadius { get; set; }
    public double TopRadius { get; set; }
    public double Height { get; set; }
    public double ElevAngle { get; set; }
    public double PlaneAngle { get; set; }

    public List<Point3d> BottomPoints { get; set; }
    public List<Point3d> TopPoints { get; set; }
    public int Segments { get; set; }

    /// <summary>
    /// Seeds TextCoords with a single (0, 0) entry; of the constructors here, only this one does
    /// so.
    /// </summary>
    public ExpAttributeCylinder(string attributeContent)
      : base(attributeContent, AttributeType.Cylinder)
    {
      TextCoords = new List<Point2d>();
      TextCoords.Add(new Point2d(0, 0));
    }

    public ExpAttributeCylinder(ExpAttributeCylinder source)
      : base(source)
    {
    }

    public override ExpAttribute Copy()
    {
      return new ExpAttributeCylinder(this);
    }

    /// <summary>
    /// After a keyword token, reads an optional segment count, then X Y Z, bottom radius, top
    /// radius and height, each multiplied by the global scale, then up to two angles in degrees
    /// that are not scaled. Content starting with CYLINDERNUMSEGS carries the count; otherwise 20
    /// segments are used.
    /// </summary>
    public override void ParseContent()
    {
      _Position = new Point3d();
      using(var reader = new TokenReader(new System.IO.StringReader(AttributeContent), "=, \t\r\n", _NumFormat))
      {
        reader.Next();
        if(AttributeContent.StartsWith("CYLINDERNUMSEGS"))
          Segments = int.Parse(reader.Next(), _NumFormat);
        else
          Segments = 20;

        _Position.X = double.Parse(reader.Next(), _NumFormat) * GlobalAttributes.Instance.Scale;
        _Position.Y = double.Parse(reader.Next(), _NumFormat) * GlobalAttributes.Instance.Scale;
        _Position.Z = double.Parse(reader.Next(), _NumFormat) * GlobalAttributes.Instance.Scale;
        BottomRadius = double.Parse(reader.Next(), _NumFormat) * GlobalAttributes.Instance.Scale;
        TopRadius = double.Parse(reader.Next(), _NumFormat) * GlobalAttributes.Instance.Scale;
        Height = double.Parse(reader.Next(), _NumFormat) * GlobalAttributes.Instance.Scale;
        ElevAngle = 0;
        // Each angle is read only if a token remains, so the content may end after the height or
        // after the elevation angle, and any missing angle stays at 0.
        if (reader.Peek() != null)
          ElevAngle = double.Parse(reader.Next(), _NumFormat);
        PlaneAngle = 0;
        if (reader.Peek() != null)
          PlaneAngle = double.Parse(reader.Next(), _NumFormat);
      }

      GenerateTriangles();     
    }

    /// <summary>
    /// Builds Segments vertices on each rim. Points interleaves them, with segment i's bottom at 2i
    /// and its top at 2i+1. Each TriangleIndices entry pairs a Points index with a Normals index,
    /// and there is one normal per segment.
    /// </summary>
    public void GenerateTriangles()
    {
      TopPoints = new List<Point3d>(this.Segments);
      BottomPoints = new List<Point3d>(this.Segments);
      Normals = new List<Vector3d>(this.Segments);
      Points = new List<Point3d>();
      TriangleIndices = new List<Tuple<int, int>>();
      double angleDelta = (2.0 * Math.PI) / Segments;
      // The local cylinder stands on the XY plane along +Z. The transform is composed as a
      // translation, then RotateZ by PlaneAngle, then RotateY by ElevAngle, multiplied in that
      // order.
      Matrix3d transform = Matrix3d.Translate(Position.X, Position.Y, Position.Z);
      transform *= Matrix3d.RotateZ(Angle.FromDegrees(PlaneAngle));
      transform *= Matrix3d.RotateY(Angle.FromDegrees(ElevAngle));

      double deltaR = (TopRadius - BottomRadius);
      double deltaH = Height;
      // The wall slopes by atan(deltaR / deltaH), and tilting the X axis about Y by that angle
      // gives the wall normal at angle 0. Equal radii give an angle of 0 and a purely radial
      // normal.
      Angle elevAngle = Angle.FromRadians(Math.Atan(deltaR / deltaH));
      Vector3d localNormal = Matrix3d.RotateY(elevAngle) * Vector3d.Xaxis;
      for (int i = 0; i < Segments; i++)
      {
        double cosA = Math.Cos(i * angleDelta);
        double sinA = Math.Sin(i * angleDelta);
        var bottomPoint = new Point3d(BottomRadius * cosA, BottomRadius * sinA, 0.0);
        BottomPoints.Add(transform * bottomPoint);
        var topPoint = new Point3d(TopRadius * cosA, TopRadius * sinA, Height);
        TopPoints.Add(transform * topPoint);
        // Segment i's normal is the local normal turned about Z by i * angleDelta, the same angle
        // as its rim points.
        Normals.Add(transform * Matrix3d.RotateZ((double)i * Angle.FromRadians(angleDelta)) * localNormal);
        Points.Add(transform * bottomPoint);
        Points.Add(transform * topPoint);
      }

      // Each segment emits two triangles over its quad: (bottom i, top i+1, top i) and (bottom i,
      // bottom i+1, top i+1), and vertices on the next edge take the next segment's normal. The
      // modulo closes the ring: with 4 segments, i = 3 gives nextBottomL (6+2)%8 = 0 and nextTopL
      // (7+2)%8 = 1, the first segment's vertices.
      for (int i = 0; i < Segments; i++)
      {
        int currentBottom = i;
        int nextBottom = (currentBottom + 1) % Segments;
        int currentBottomL = i * 2;
        int nextBottomL = (currentBottomL + 2) % (Segments * 2);
        int currentTopL = (i * 2) + 1;
        int nextTopL = (currentTopL + 2) % (Segments * 2);

        Tuple<int, int> bottomL = new Tuple<int,int>(currentBottomL, currentBottom);
        Tuple<int,int> topNextL = new Tuple<int,int>(nextTopL, nextBottom);
        Tuple<int,int> topL     = new Tuple<int,int>(currentTopL, currentBottom);

        TriangleIndices.Add(bottomL);
        TriangleIndices.Add(topNextL);
        TriangleIndices.Add(topL);


        Tuple<int, int> currentL = new Tuple<int, int>(currentBottomL, currentBottom);
        Tuple<int, int> nextL = new Tuple<int, int>(nextBottomL, nextBottom);
        Tuple<int, int> nexttopL = new Tuple<int, int>(nextTopL, nextBottom);
        TriangleIndices.Add(currentL);
        TriangleIndices.Add(nextL);
        TriangleIndices.Add(nexttopL);
      }
    }

    /// <summary>
    /// Only the position goes through the matrix. Radii, height and angles keep their values, so
    /// the matrix changes neither the cylinder's size nor its tilt.
    /// </summary>
    public override void Transform(BelleRex.Geometry.Math.Matrix3d matrix)
    {
      _Position = matrix * _Position;
      GenerateTriangles();
    }

    /// <summary>
    /// Reports every cylinder as valid, whatever its parsed values.
    /// </summary>
    public override bool IsValid
    {
      get { return true; }
    }
  }
}
