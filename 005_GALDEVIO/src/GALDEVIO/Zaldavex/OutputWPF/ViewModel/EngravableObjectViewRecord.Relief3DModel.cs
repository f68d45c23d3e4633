/*
 * Builds the WPF 3D preview of a grid of printing dots in m_Relief3DContent from the object's
 * relief parameters, output settings and 3D view options. UpdateVertexBuffer clears the content
 * and derives a dot radius range from the minimum and maximum dot sizes. It then builds one dot
 * model per grid row, with dot size rising linearly from the first row to the last. The Relief
 * method gets stepped dots with plateau, flank and optional undercut over a ground plane; other
 * methods get radial rings shaped by the fall-off graph. Each row model is cloned once per column,
 * and the trackball is rescaled by the ratio of the new scene size to the previous one.
 */
namespace GALDEVIO.Zaldavex.OutputWPF.ViewModel
{
    public partial class EngravableObjectViewRecord : System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// inPointsX and inPointsZ are the dot counts across and along the grid. Several spacing
        /// and interpolation formulas divide by one less than each count, so both must be at least
        /// 2. The method assigns m_inNrOfSides, the three colour fields, m_Relief3DContent's
        /// children and m_dbLastScaleFactor, and also calls DrawQuboid and the trackball update.
        /// </summary>
        private void UpdateVertexBuffer(int inPointsX, int inPointsZ)
        {
            // Length-like parameters are multiplied by 10 before use. The fall-off angles below
            // are taken unscaled and are read as degrees by the later tangent conversions.
            double depth = this.GetRelief3DParameter.Depth * 10.0;
            double firstStep0 = this.GetRelief3DParameter.FirstStep0 * 10.0;
            // firstStep is the step used at full dot size. When UseAngle99Percents is off it
            // equals firstStep0, so the step does not change across rows.
            double firstStep = ((this.UseAngle99Percents ? this.GetRelief3DParameter.FirstStep99 : this.GetRelief3DParameter.FirstStep0) * 10.0);
            double plateau = this.GetRelief3DParameter.Plateau * 10.0;
            // undercut is Undercut_um times 10; in the Relief branch it is divided by 1000 and
            // then applied to undercut curve values.
            double undercut = this.GetRelief3DParameter.Undercut_um * 10.0;
            double fallOffSizeX = this.GetRelief3DParameter.FallOffSizeX * 10.0;
            double fallOffSizeY = this.GetRelief3DParameter.FallOffSizeY * 10.0;
            double fallOffAngleX = this.GetRelief3DParameter.FallOffAngleX;
            double fallOffAngleY = this.GetRelief3DParameter.FallOffAngleY;
            // The two dot size limits are percentages of the cell area; row 0 uses the minimum and
            // the last row uses the maximum.
            double dotSizeMin3D = this.DotSizeMin3D;
            double dotSizeMax3D = this.DotSizeMax3D;
            // 1/size is the distance between neighbouring dot centres. Size3D 100 gives size 1 and
            // cells 1 unit wide; Size3D 200 gives cells 0.5 wide.
            double size = this.Size3D / 100.0;
            // Screen output is previewed flat. depth is fixed at 1, so graph heights fall between
            // 0 and 1, and the stored fall-off angles are replaced by angles derived from the
            // fall-off sizes, with a floor of 10 degrees.
            if (this.GetOutputParameter.PrintingMethod == (int)CAMInterOpLib._EPrintingMethod.PrintingMethod_Screen)
            {
                depth = 1.0;
                fallOffAngleX = System.Math.Max(this.GetFlexoAngleFromSize(depth, 0.0, fallOffSizeX), 10.0);
                fallOffAngleY = System.Math.Max(this.GetFlexoAngleFromSize(depth, 0.0, fallOffSizeY), 10.0);
            }
            // radialSteps is the number of concentric rings per dot in the non-relief model.
            // m_inNrOfSides is the number of angular segments per ring in both models; Relief gets
            // twice as many sides at every quality level.
            int radialSteps = 16;
            if (this.GetOutputParameter.PrintingMethod == (int)CAMInterOpLib._EPrintingMethod.PrintingMethod_Relief)
            {
                this.m_inNrOfSides = 128;
            }
            else
            {
                this.m_inNrOfSides = 64;
            }
            // Quality3D 0 to 4 selects coarser or finer tessellation, and any other value keeps
            // the defaults above. Each segment costs several meshes: Relief at level 0 has 32
            // sides, so each row model holds 32 flank, 32 wall, 32 plateau and 32 disk meshes,
            // plus 64 more when the undercut overlay is shown.
            switch (this.Quality3D)
            {
                case 0:
                    radialSteps = 4;
                    this.m_inNrOfSides = (this.GetOutputParameter.PrintingMethod != (int)CAMInterOpLib._EPrintingMethod.PrintingMethod_Relief) ? 16 : 32;
                    break;
                case 1:
                    radialSteps = 8;
                    this.m_inNrOfSides = (this.GetOutputParameter.PrintingMethod != (int)CAMInterOpLib._EPrintingMethod.PrintingMethod_Relief) ? 24 : 48;
                    break;
                case 2:
                    radialSteps = 12;
                    this.m_inNrOfSides = (this.GetOutputParameter.PrintingMethod != (int)CAMInterOpLib._EPrintingMethod.PrintingMethod_Relief) ? 32 : 64;
                    break;
                case 3:
                    radialSteps = 16;
                    this.m_inNrOfSides = (this.GetOutputParameter.PrintingMethod != (int)CAMInterOpLib._EPrintingMethod.PrintingMethod_Relief) ? 48 : 96;
                    break;
                case 4:
                    radialSteps = 24;
                    this.m_inNrOfSides = (this.GetOutputParameter.PrintingMethod != (int)CAMInterOpLib._EPrintingMethod.PrintingMethod_Relief) ? 64 : 128;
                    break;
            }
            // The previous scene is dropped before rebuilding, so the ground plane and dot grid
            // added below replace it rather than accumulate.
            this.m_Relief3DContent.Children.Clear();
            // Base dot colour, undercut overlay colour and the zero-height colour for Screen
            // previews. The Screen branch interpolates each channel between the zero-depth value
            // and the base value.
            int red = 128;
            int green = 128;
            int blue = 255;
            int undercutRed = 255;
            int undercutGreen = 0;
            int undercutBlue = 0;
            int undercutAlpha = 255;
            int zeroDepthRed = 170;
            int zeroDepthGreen = 30;
            int zeroDepthBlue = 20;
            // The three colour fields are refreshed on every call. The material brushes and the
            // Screen fallback colour below read them back from these fields.
            this.colMatColor.R = (byte)red;
            this.colMatColor.G = (byte)green;
            this.colMatColor.B = (byte)blue;
            this.colMatColor.A = byte.MaxValue;
            this.colMatColorUC.R = (byte)undercutRed;
            this.colMatColorUC.G = (byte)undercutGreen;
            this.colMatColorUC.B = (byte)undercutBlue;
            this.colMatColorUC.A = (byte)undercutAlpha;
            this.colMatColorBG.R = 204;
            this.colMatColorBG.G = 204;
            this.colMatColorBG.B = byte.MaxValue;
            this.colMatColorBG.A = byte.MaxValue;
            // halfPitch is half the spacing between dot centres, which is also the distance from a
            // dot centre to each edge of its square cell. chordDistance is the same value, used as
            // the distance from the centre to the chord where a cell edge cuts a circle.
            double halfPitch = 1.0 / (2.0 * size);
            double chordDistance = halfPitch;
            // minArea is dotSizeMin3D percent of the cell area (1/size squared), and minRadius is
            // the radius of a circle with that area. For example, size 1 and dotSizeMin3D 50 give
            // area 0.5 and radius sqrt(0.5/pi), about 0.399, which fits inside the half pitch of
            // 0.5.
            double minArea = 1.0 / size * (1.0 / size) * (dotSizeMin3D / 100.0);
            double minRadius = System.Math.Sqrt(minArea / System.Math.PI);
            // A larger radius spills over all four cell edges. The covered area is then recomputed
            // as the circle minus four circular segments. The radius grows from halfPitch in steps
            // of 0.001 until the clipped area reaches the target or the radius reaches the half
            // diagonal, where the circle covers the whole cell. The radius kept is whatever
            // testRadius holds when the loop stops.
            if (minRadius > halfPitch)
            {
                double coveredArea = 0.0;
                double testRadius = halfPitch;
                for (double radiusLimit = halfPitch * System.Math.Sqrt(2.0); coveredArea < minArea && testRadius < radiusLimit; testRadius += 0.001)
                {
                    double testRadiusSq = testRadius * testRadius;
                    double segmentAngle = System.Math.Acos(chordDistance / testRadius);
                    // For a chord at distance d, the segment half-angle is acos(d/r) and one
                    // segment's area is r^2*angle - d*r*sin(angle). For example, r = 0.55 and d =
                    // 0.5 give an angle of about 0.4297 rad, a segment of about 0.0154, and a
                    // covered area near 0.950 - 0.062 = 0.889.
                    coveredArea = testRadiusSq * System.Math.PI - 4.0 * (testRadiusSq * segmentAngle - chordDistance * testRadius * System.Math.Sin(segmentAngle));
                }
                minRadius = testRadius;
            }
            // The same search is run for the largest dot. With size 1 and dotSizeMax3D 90, the
            // plain radius sqrt(0.9/pi), about 0.535, exceeds 0.5. The clipped area at 0.55 is
            // still about 0.889, below 0.9, so the search ends a little above 0.55.
            double maxArea = 1.0 / size * (1.0 / size) * (dotSizeMax3D / 100.0);
            double maxRadius = System.Math.Sqrt(maxArea / System.Math.PI);
            if (maxRadius > halfPitch)
            {
                double coveredArea = 0.0;
                double testRadius = halfPitch;
                for (double radiusLimit = halfPitch * System.Math.Sqrt(2.0); coveredArea < maxArea && testRadius < radiusLimit; testRadius += 0.001)
                {
                    double testRadiusSq = testRadius * testRadius;
                    double segmentAngle = System.Math.Acos(chordDistance / testRadius);
                    coveredArea = testRadiusSq * System.Math.PI - 4.0 * (testRadiusSq * segmentAngle - chordDistance * testRadius * System.Math.Sin(segmentAngle));
                }
                maxRadius = testRadius;
            }
            // dotModel is rebuilt for every row and cloned into allDots once per column; both
            // branches fill the same two groups.
            double dotSizeRange = dotSizeMax3D - dotSizeMin3D;
            int quboidCount = 0;
            System.Windows.Media.Media3D.Model3DGroup allDots = new System.Windows.Media.Media3D.Model3DGroup();
            System.Windows.Media.Media3D.Model3DGroup dotModel = new System.Windows.Media.Media3D.Model3DGroup();
            System.Windows.Media.Media3D.Material dotMaterial = new System.Windows.Media.Media3D.DiffuseMaterial(new System.Windows.Media.SolidColorBrush(this.colMatColor));
            // extentX and extentZ are the distances between the first and last dot centres on each
            // axis. For example, 5 points across with size 1 give extentX 4, and the final
            // translations place the columns at x = -2, -1, 0, 1, 2.
            double extentX = (double)(inPointsX - 1) / size;
            double extentZ = (double)(inPointsZ - 1) / size;
            // scaleFactor measures the scene half-width. Each branch overwrites it, and the end of
            // the method compares it with the previous build to rescale the trackball.
            double scaleFactor = 1.0;
            if (this.GetOutputParameter.PrintingMethod == (int)CAMInterOpLib._EPrintingMethod.PrintingMethod_Relief)
            {
                ushort[] undercutCurve = null;
                uint undercutCurveLength = 0u;
                // The curve is read only when undercut is enabled and the output module reports
                // the named curve as available. Otherwise undercutCurveLength stays 0, and every
                // later undercut step tests that length before indexing the array.
                if (this.GetRelief3DParameter.UseUndercut)
                {
                    sbyte inUseCurveForUndercut = 0;
                    // Availability comes back as a signed byte, and Convert.ToBoolean treats any
                    // non-zero value as true.
                    this.m_ArrangerVM.CAMOutputModule.IsUndercutCurveAvailable(this.GetRelief3DParameter.UndercutCurveName, out inUseCurveForUndercut);
                    if (System.Convert.ToBoolean(inUseCurveForUndercut))
                    {
                        this.m_ArrangerVM.CAMOutputModule.GetUndercutCurveData(this.GetRelief3DParameter.UndercutCurveName, out undercutCurveLength, out undercutCurve);
                    }
                }
                double cellHalfSize = 1.0 / (size * 2.0);
                // edgeAngle is the flank angle at full dot size; rows interpolate between Angle0
                // and it.
                double edgeAngle = this.UseAngle99Percents ? this.GetRelief3DParameter.Angle99 : this.GetRelief3DParameter.Angle0;
                double minAngle = System.Math.Min(this.GetRelief3DParameter.Angle0, edgeAngle);
                double minFirstStep = System.Math.Min(firstStep0, firstStep);
                // shoulderWidth is the horizontal run of the shallowest flank, from depth minus
                // the smaller first step down to the ground. For example, depth 5, minFirstStep 1
                // and 45 degrees give 4. A 90 degree flank is mapped to zero run directly rather
                // than through the tangent.
                double shoulderWidth = ((minAngle == 90.0) ? 0.0 : ((depth - minFirstStep) / System.Math.Tan(minAngle * System.Math.PI / 180.0)));
                // border is the margin around the outermost dot centres: 1.42 half pitches (just
                // over the half diagonal, since sqrt 2 is about 1.414), plus the plateau width,
                // plus that flank run.
                float border = (float)(cellHalfSize * 1.42 + plateau + shoulderWidth);
                float halfWidth = ((float)extentX + border * 2f) / 2f;
                float halfDepth = ((float)extentZ + border * 2f) / 2f;
                // halfWidth and halfDepth are half the ground plane's size, and halfWidth becomes
                // this branch's scale factor.
                scaleFactor = (double)halfWidth;
                // The ground plane is a rectangle at y = 0, built from two triangles with separate
                // vertices and every normal pointing +y. BackMaterial is set so the plane is drawn
                // from below as well.
                System.Windows.Media.Media3D.MeshGeometry3D groundMesh = new System.Windows.Media.Media3D.MeshGeometry3D();
                groundMesh.Positions.Add(new System.Windows.Media.Media3D.Point3D((double)halfWidth, 0.0, (double)halfDepth));
                groundMesh.Positions.Add(new System.Windows.Media.Media3D.Point3D((double)halfWidth, 0.0, (double)(0f - halfDepth)));
                groundMesh.Positions.Add(new System.Windows.Media.Media3D.Point3D((double)(0f - halfWidth), 0.0, (double)(0f - halfDepth)));
                groundMesh.Positions.Add(new System.Windows.Media.Media3D.Point3D((double)halfWidth, 0.0, (double)halfDepth));
                groundMesh.Positions.Add(new System.Windows.Media.Media3D.Point3D((double)(0f - halfWidth), 0.0, (double)(0f - halfDepth)));
                groundMesh.Positions.Add(new System.Windows.Media.Media3D.Point3D((double)(0f - halfWidth), 0.0, (double)halfDepth));
                groundMesh.TriangleIndices.Add(0);
                groundMesh.TriangleIndices.Add(1);
                groundMesh.TriangleIndices.Add(2);
                groundMesh.TriangleIndices.Add(3);
                groundMesh.TriangleIndices.Add(4);
                groundMesh.TriangleIndices.Add(5);
                groundMesh.Normals.Add(new System.Windows.Media.Media3D.Vector3D(0.0, 1.0, 0.0));
                groundMesh.Normals.Add(new System.Windows.Media.Media3D.Vector3D(0.0, 1.0, 0.0));
                groundMesh.Normals.Add(new System.Windows.Media.Media3D.Vector3D(0.0, 1.0, 0.0));
                groundMesh.Normals.Add(new System.Windows.Media.Media3D.Vector3D(0.0, 1.0, 0.0));
                groundMesh.Normals.Add(new System.Windows.Media.Media3D.Vector3D(0.0, 1.0, 0.0));
                groundMesh.Normals.Add(new System.Windows.Media.Media3D.Vector3D(0.0, 1.0, 0.0));
                System.Windows.Media.Media3D.Material groundMaterial = new System.Windows.Media.Media3D.DiffuseMaterial(new System.Windows.Media.SolidColorBrush(this.colMatColorBG));
                System.Windows.Media.Media3D.GeometryModel3D groundModel = new System.Windows.Media.Media3D.GeometryModel3D(groundMesh, groundMaterial);
                groundModel.BackMaterial = groundMaterial;
                this.m_Relief3DContent.Children.Add(groundModel);
                // topHeight is the full relief depth, measured up from the ground plane at y = 0.
                float topHeight = (float)depth;
                // The call receives the left ground edge, that edge moved inward by one border
                // width, a height 0.001 above topHeight, zero, and the two ground depth limits.
                // quboidCount is passed by reference so the callee can update it.
                this.DrawQuboid(-halfWidth, -halfWidth + border, topHeight + 0.001f, 0f, 0f - halfDepth, halfDepth, ref quboidCount);
                // These are the first-step depths in the left-right and up-down directions, scaled
                // by the gain percentages, for the minimum (suffix 0) and full dot size. For
                // example, firstStep0 2, firstStep 4 and FirstStepGainLR 50 give stepLR0 1 and
                // stepLR 2, so stepLRRange is 1.
                double stepLR0 = firstStep0 * this.GetRelief3DParameter.FirstStepGainLR / 100.0;
                double stepUD0 = firstStep0 * this.GetRelief3DParameter.FirstStepGainUD / 100.0;
                double stepLR = firstStep * this.GetRelief3DParameter.FirstStepGainLR / 100.0;
                double stepUD = firstStep * this.GetRelief3DParameter.FirstStepGainUD / 100.0;
                double stepLRRange = (stepLR - stepLR0);
                double stepUDRange = (stepUD - stepUD0);
                // undercutScale converts the scaled undercut into a factor per curve unit; the
                // product is divided by 200 where it is used.
                double undercutScale = undercut / 1000.0;
                // stepHeights holds the plateau height at each of m_inNrOfSides + 1 angles for
                // every row. The extra entry repeats angle 2*pi, so segment side can read
                // heights[side + 1] for its closing edge.
                System.Collections.Generic.List<System.Collections.Generic.List<float>> stepHeights = new System.Collections.Generic.List<System.Collections.Generic.List<float>>(inPointsZ);
                for (int row = 0; row < inPointsZ; row++)
                {
                    stepHeights.Add(new System.Collections.Generic.List<float>());
                    // dotSize runs linearly from dotSizeMin3D on row 0 to dotSizeMax3D on the last
                    // row. The step depths are interpolated by dotSize as a percent: stepLR0 1,
                    // stepLR 2 and dotSize 25 give stepDepthLR 1 + 1 * 0.25 = 1.25.
                    double dotSize = dotSizeMin3D + (double)row * dotSizeRange / (double)(inPointsZ - 1);
                    double stepDepthLR = stepLR0 + stepLRRange * dotSize / 100.0;
                    double stepDepthUD = stepUD0 + stepUDRange * dotSize / 100.0;
                    // The curve index is dotSize scaled to 0..4095, rounded half away from zero;
                    // dotSize 50 gives 2047.5, which reads entry 2048. dotSize must stay between 0
                    // and 100 for the index to stay in that range. The offset deepens both
                    // directional steps equally.
                    if (this.GetRelief3DParameter.UseUndercut && undercutCurveLength != 0)
                    {
                        int curveIndex = (int)System.Math.Round(dotSize * 4095.0 / 100.0, System.MidpointRounding.AwayFromZero);
                        double undercutOffset = (double)undercutCurve[curveIndex] * undercutScale / 200.0;
                        stepDepthLR += undercutOffset;
                        stepDepthUD += undercutOffset;
                    }
                    System.Collections.Generic.List<float> rowHeights = stepHeights[row];
                    // Capacity is set to the final entry count before filling.
                    rowHeights.Capacity = this.m_inNrOfSides + 1;
                    for (int side = 0; side <= this.m_inNrOfSides; side++)
                    {
                        // The division and multiplication by pi cancel, so blend reduces to (1 -
                        // cos(2a)) / 2, that is sin^2(a), for side angle a. It is 0 on the x axis,
                        // so the left-right step applies there, and 1 on the z axis, so the
                        // up-down step applies there. At 45 degrees blend is 0.5, an even mix.
                        double blend = (System.Math.Sin(System.Math.Abs((float)(2.0 * System.Math.PI * (double)side / (double)this.m_inNrOfSides)) * 2f / System.Math.PI * System.Math.PI - System.Math.PI / 2.0) + 1.0) / 2.0;
                        // Heights below zero are clamped to 0, and the flank loop treats a zero
                        // height as a segment to leave invisible.
                        rowHeights.Add((float)System.Math.Max(depth - (stepDepthLR * (1.0 - blend) + stepDepthUD * blend), 0.0));
                    }
                }
                double plateauWidth = plateau;
                double radiusRange = maxRadius - minRadius;
                double angleRange = edgeAngle - this.GetRelief3DParameter.Angle0;
                double firstStepRange = firstStep - firstStep0;
                // Each row's dot uses innerRadius, growing linearly from minRadius to maxRadius,
                // and a plateau ring reaching plateau units beyond it. Its flank angle and first
                // step are interpolated by dotSize percent between their minimum-size and
                // full-size values.
                for (int row = 0; row < inPointsZ; row++)
                {
                    // dotModel is emptied and refilled for each row and reaches the scene only
                    // through the clones made at the end of the row.
                    dotModel.Children.Clear();
                    System.Collections.Generic.List<float> heights = stepHeights[row];
                    float innerRadius = (float)(minRadius + (double)row * radiusRange / (double)(inPointsZ - 1));
                    float outerRadius = (float)((double)innerRadius + plateauWidth);
                    double dotSize = dotSizeMin3D + (double)row * dotSizeRange / (double)(inPointsZ - 1);
                    double flankAngle = (this.GetRelief3DParameter.Angle0 + angleRange * dotSize / 100.0);
                    double flankStep = (firstStep0 + firstStepRange * dotSize / 100.0);
                    float bottomHeight;
                    // With undercut, the centre disk and wall bottom drop by the curve's offset,
                    // and the flank start is pushed down by the same amount. Without undercut they
                    // stay at topHeight.
                    if (this.GetRelief3DParameter.UseUndercut && undercutCurveLength != 0)
                    {
                        int curveIndex = (int)System.Math.Round(dotSize * 4095.0 / 100.0, System.MidpointRounding.AwayFromZero);
                        float undercutDepth = (float)((double)undercutCurve[curveIndex] * undercutScale / 200.0);
                        flankStep += undercutDepth;
                        bottomHeight = topHeight - undercutDepth;
                    }
                    else
                    {
                        bottomHeight = topHeight;
                    }
                    // flankWidth is the horizontal run from the plateau edge down to the ground at
                    // the flank angle, and footRadius is where the flank meets y = 0. For example,
                    // depth 5, flankStep 1 and 45 degrees give a run of 4, so outerRadius 0.6
                    // yields footRadius 4.6.
                    float flankWidth = (float)((flankAngle == 90.0) ? 0.0 : ((depth - flankStep) / System.Math.Tan(flankAngle * System.Math.PI / 180.0)));
                    float footRadius = (float)((double)outerRadius + flankWidth);
                    // Flank: each angular segment gets a quad from the plateau's outer edge at its
                    // step heights down to the foot ring at y = 0. The quad is two triangles with
                    // six separate vertices.
                    for (int side = 0; side < this.m_inNrOfSides; side++)
                    {
                        float angleFrom = (float)(2.0 * System.Math.PI * (double)side / (double)this.m_inNrOfSides);
                        float angleTo = (float)(2.0 * System.Math.PI * (double)(side + 1) / (double)this.m_inNrOfSides);
                        float heightFrom = heights[side];
                        float heightTo = heights[side + 1];
                        System.Windows.Media.Media3D.MeshGeometry3D flankMesh = new System.Windows.Media.Media3D.MeshGeometry3D();
                        // If either end's height was clamped to 0, the segment gets six vertices
                        // at the origin with zero normals. Every segment still adds exactly one
                        // GeometryModel3D, but nothing visible.
                        if (heightFrom > 0f && heightTo > 0f)
                        {
                            flankMesh.Positions.Add(new System.Windows.Media.Media3D.Point3D((double)outerRadius * System.Math.Cos(angleTo), (double)heightTo, (double)outerRadius * System.Math.Sin(angleTo)));
                            flankMesh.Positions.Add(new System.Windows.Media.Media3D.Point3D((double)footRadius * System.Math.Cos(angleTo), 0.0, (double)footRadius * System.Math.Sin(angleTo)));
                            flankMesh.Positions.Add(new System.Windows.Media.Media3D.Point3D((double)footRadius * System.Math.Cos(angleFrom), 0.0, (double)footRadius * System.Math.Sin(angleFrom)));
                            flankMesh.Positions.Add(new System.Windows.Media.Media3D.Point3D((double)outerRadius * System.Math.Cos(angleFrom), (double)heightFrom, (double)outerRadius * System.Math.Sin(angleFrom)));
                            flankMesh.Positions.Add(new System.Windows.Media.Media3D.Point3D((double)outerRadius * System.Math.Cos(angleTo), (double)heightTo, (double)outerRadius * System.Math.Sin(angleTo)));
                            flankMesh.Positions.Add(new System.Windows.Media.Media3D.Point3D((double)footRadius * System.Math.Cos(angleFrom), 0.0, (double)footRadius * System.Math.Sin(angleFrom)));
                            flankMesh.TriangleIndices.Add(0);
                            flankMesh.TriangleIndices.Add(1);
                            flankMesh.TriangleIndices.Add(2);
                            flankMesh.TriangleIndices.Add(3);
                            flankMesh.TriangleIndices.Add(4);
                            flankMesh.TriangleIndices.Add(5);
                            // The normal is computed from the first triangle only, and all six
                            // vertices share it, giving flat shading per segment.
                            System.Windows.Media.Media3D.Vector3D normal = this.CalculateTriangleNormal(flankMesh.Positions[0], flankMesh.Positions[1], flankMesh.Positions[2]);
                            flankMesh.Normals.Add(normal);
                            flankMesh.Normals.Add(normal);
                            flankMesh.Normals.Add(normal);
                            flankMesh.Normals.Add(normal);
                            flankMesh.Normals.Add(normal);
                            flankMesh.Normals.Add(normal);
                        }
                        else
                        {
                            flankMesh.Positions.Add(new System.Windows.Media.Media3D.Point3D(0.0, 0.0, 0.0));
                            flankMesh.Positions.Add(new System.Windows.Media.Media3D.Point3D(0.0, 0.0, 0.0));
                            flankMesh.Positions.Add(new System.Windows.Media.Media3D.Point3D(0.0, 0.0, 0.0));
                            flankMesh.Positions.Add(new System.Windows.Media.Media3D.Point3D(0.0, 0.0, 0.0));
                            flankMesh.Positions.Add(new System.Windows.Media.Media3D.Point3D(0.0, 0.0, 0.0));
                            flankMesh.Positions.Add(new System.Windows.Media.Media3D.Point3D(0.0, 0.0, 0.0));
                            flankMesh.TriangleIndices.Add(0);
                            flankMesh.TriangleIndices.Add(1);
                            flankMesh.TriangleIndices.Add(2);
                            flankMesh.TriangleIndices.Add(3);
                            flankMesh.TriangleIndices.Add(4);
                            flankMesh.TriangleIndices.Add(5);
                            flankMesh.Normals.Add(new System.Windows.Media.Media3D.Vector3D(0.0, 0.0, 0.0));
                            flankMesh.Normals.Add(new System.Windows.Media.Media3D.Vector3D(0.0, 0.0, 0.0));
                            flankMesh.Normals.Add(new System.Windows.Media.Media3D.Vector3D(0.0, 0.0, 0.0));
                            flankMesh.Normals.Add(new System.Windows.Media.Media3D.Vector3D(0.0, 0.0, 0.0));
                            flankMesh.Normals.Add(new System.Windows.Media.Media3D.Vector3D(0.0, 0.0, 0.0));
                            flankMesh.Normals.Add(new System.Windows.Media.Media3D.Vector3D(0.0, 0.0, 0.0));
                        }
                        System.Windows.Media.Media3D.GeometryModel3D flankModel = new System.Windows.Media.Media3D.GeometryModel3D(flankMesh, dotMaterial);
                        dotModel.Children.Add(flankModel);
                    }
                    // Wall: a vertical strip at innerRadius runs from bottomHeight to each
                    // segment's step heights, joining the centre disk to the plateau.
                    for (int side = 0; side < this.m_inNrOfSides; side++)
                    {
                        float angleFrom = (float)(2.0 * System.Math.PI * (double)side / (double)this.m_inNrOfSides);
                        float angleTo = (float)(2.0 * System.Math.PI * (double)(side + 1) / (double)this.m_inNrOfSides);
                        float heightFrom = heights[side];
                        float heightTo = heights[side + 1];
                        float wallBottom = bottomHeight;
                        System.Windows.Media.Media3D.MeshGeometry3D wallMesh = new System.Windows.Media.Media3D.MeshGeometry3D();
                        wallMesh.Positions.Add(new System.Windows.Media.Media3D.Point3D((double)innerRadius * System.Math.Cos(angleTo), (double)wallBottom, (double)innerRadius * System.Math.Sin(angleTo)));
                        wallMesh.Positions.Add(new System.Windows.Media.Media3D.Point3D((double)innerRadius * System.Math.Cos(angleTo), (double)heightTo, (double)innerRadius * System.Math.Sin(angleTo)));
                        wallMesh.Positions.Add(new System.Windows.Media.Media3D.Point3D((double)innerRadius * System.Math.Cos(angleFrom), (double)heightFrom, (double)innerRadius * System.Math.Sin(angleFrom)));
                        wallMesh.Positions.Add(new System.Windows.Media.Media3D.Point3D((double)innerRadius * System.Math.Cos(angleFrom), (double)wallBottom, (double)innerRadius * System.Math.Sin(angleFrom)));
                        wallMesh.Positions.Add(new System.Windows.Media.Media3D.Point3D((double)innerRadius * System.Math.Cos(angleTo), (double)wallBottom, (double)innerRadius * System.Math.Sin(angleTo)));
                        wallMesh.Positions.Add(new System.Windows.Media.Media3D.Point3D((double)innerRadius * System.Math.Cos(angleFrom), (double)heightFrom, (double)innerRadius * System.Math.Sin(angleFrom)));
                        wallMesh.TriangleIndices.Add(0);
                        wallMesh.TriangleIndices.Add(1);
                        wallMesh.TriangleIndices.Add(2);
                        wallMesh.TriangleIndices.Add(3);
                        wallMesh.TriangleIndices.Add(4);
                        wallMesh.TriangleIndices.Add(5);
                        System.Windows.Media.Media3D.Vector3D normal = this.CalculateTriangleNormal(wallMesh.Positions[0], wallMesh.Positions[1], wallMesh.Positions[2]);
                        wallMesh.Normals.Add(normal);
                        wallMesh.Normals.Add(normal);
                        wallMesh.Normals.Add(normal);
                        wallMesh.Normals.Add(normal);
                        wallMesh.Normals.Add(normal);
                        wallMesh.Normals.Add(normal);
                        System.Windows.Media.Media3D.GeometryModel3D wallModel = new System.Windows.Media.Media3D.GeometryModel3D(wallMesh, dotMaterial);
                        dotModel.Children.Add(wallModel);
                    }
                    // Plateau: an annular strip between innerRadius and outerRadius with +y
                    // normals. Its height changes only with angle, through heights[side] and
                    // heights[side + 1].
                    for (int side = 0; side < this.m_inNrOfSides; side++)
                    {
                        float angleFrom = (float)(2.0 * System.Math.PI * (double)side / (double)this.m_inNrOfSides);
                        float angleTo = (float)(2.0 * System.Math.PI * (double)(side + 1) / (double)this.m_inNrOfSides);
                        float heightFrom = heights[side];
                        float heightTo = heights[side + 1];
                        System.Windows.Media.Media3D.GeometryModel3D plateauModel = new System.Windows.Media.Media3D.GeometryModel3D(new System.Windows.Media.Media3D.MeshGeometry3D
                        {
                            Positions =
                            {
                                new System.Windows.Media.Media3D.Point3D((double)innerRadius * System.Math.Cos(angleTo), (double)heightTo, (double)innerRadius * System.Math.Sin(angleTo)),
                                new System.Windows.Media.Media3D.Point3D((double)outerRadius * System.Math.Cos(angleTo), (double)heightTo, (double)outerRadius * System.Math.Sin(angleTo)),
                                new System.Windows.Media.Media3D.Point3D((double)innerRadius * System.Math.Cos(angleFrom), (double)heightFrom, (double)innerRadius * System.Math.Sin(angleFrom)),
                                new System.Windows.Media.Media3D.Point3D((double)outerRadius * System.Math.Cos(angleFrom), (double)heightFrom, (double)outerRadius * System.Math.Sin(angleFrom)),
                                new System.Windows.Media.Media3D.Point3D((double)innerRadius * System.Math.Cos(angleFrom), (double)heightFrom, (double)innerRadius * System.Math.Sin(angleFrom)),
                                new System.Windows.Media.Media3D.Point3D((double)outerRadius * System.Math.Cos(angleTo), (double)heightTo, (double)outerRadius * System.Math.Sin(angleTo))
                            },
                            TriangleIndices =
                            {
                                0,
                                1,
                                2,
                                3,
                                4,
                                5
                            },
                            Normals =
                            {
                                new System.Windows.Media.Media3D.Vector3D(0.0, 1.0, 0.0),
                                new System.Windows.Media.Media3D.Vector3D(0.0, 1.0, 0.0),
                                new System.Windows.Media.Media3D.Vector3D(0.0, 1.0, 0.0),
                                new System.Windows.Media.Media3D.Vector3D(0.0, 1.0, 0.0),
                                new System.Windows.Media.Media3D.Vector3D(0.0, 1.0, 0.0),
                                new System.Windows.Media.Media3D.Vector3D(0.0, 1.0, 0.0)
                            }
                        }, dotMaterial);
                        dotModel.Children.Add(plateauModel);
                    }
                    // Centre disk: a fan of triangles from the dot centre out to innerRadius at y
                    // = bottomHeight, one per segment, with +y normals.
                    for (int side = 0; side < this.m_inNrOfSides; side++)
                    {
                        float angleFrom = (float)(2.0 * System.Math.PI * (double)side / (double)this.m_inNrOfSides);
                        float angleTo = (float)(2.0 * System.Math.PI * (double)(side + 1) / (double)this.m_inNrOfSides);
                        System.Windows.Media.Media3D.GeometryModel3D bottomModel = new System.Windows.Media.Media3D.GeometryModel3D(new System.Windows.Media.Media3D.MeshGeometry3D
                        {
                            Positions =
                            {
                                new System.Windows.Media.Media3D.Point3D(0.0, (double)bottomHeight, 0.0),
                                new System.Windows.Media.Media3D.Point3D((double)innerRadius * System.Math.Cos(angleTo), (double)bottomHeight, (double)innerRadius * System.Math.Sin(angleTo)),
                                new System.Windows.Media.Media3D.Point3D((double)innerRadius * System.Math.Cos(angleFrom), (double)bottomHeight, (double)innerRadius * System.Math.Sin(angleFrom))
                            },
                            TriangleIndices =
                            {
                                0,
                                1,
                                2
                            },
                            Normals =
                            {
                                new System.Windows.Media.Media3D.Vector3D(0.0, 1.0, 0.0),
                                new System.Windows.Media.Media3D.Vector3D(0.0, 1.0, 0.0),
                                new System.Windows.Media.Media3D.Vector3D(0.0, 1.0, 0.0)
                            }
                        }, dotMaterial);
                        dotModel.Children.Add(bottomModel);
                    }
                    // The overlay is drawn only when undercut is on, a curve was loaded,
                    // Undercut_um is positive and ShowUndercut3D is set. It is a cylinder at
                    // innerRadius from topHeight to bottomHeight, plus a cap disk at topHeight,
                    // both in the undercut colour.
                    if (this.GetRelief3DParameter.UseUndercut && undercutCurveLength != 0u && this.GetRelief3DParameter.Undercut_um > 0 && this.ShowUndercut3D)
                    {
                        // A single material, with brush opacity 0.5, is shared by every overlay
                        // mesh of this row.
                        System.Windows.Media.Media3D.Material undercutMaterial = new System.Windows.Media.Media3D.DiffuseMaterial(new System.Windows.Media.SolidColorBrush(this.colMatColorUC)
                        {
                            Opacity = 0.5
                        });
                        for (int side = 0; side < this.m_inNrOfSides; side++)
                        {
                            float angleFrom = (float)(2.0 * System.Math.PI * (double)side) / this.m_inNrOfSides;
                            float angleTo = (float)(2.0 * System.Math.PI * (double)(side + 1)) / this.m_inNrOfSides;
                            System.Windows.Media.Media3D.MeshGeometry3D undercutMesh = new System.Windows.Media.Media3D.MeshGeometry3D();
                            undercutMesh.Positions.Add(new System.Windows.Media.Media3D.Point3D((double)innerRadius * System.Math.Cos(angleTo), (double)topHeight, (double)innerRadius * System.Math.Sin(angleTo)));
                            undercutMesh.Positions.Add(new System.Windows.Media.Media3D.Point3D((double)innerRadius * System.Math.Cos(angleTo), (double)bottomHeight, (double)innerRadius * System.Math.Sin(angleTo)));
                            undercutMesh.Positions.Add(new System.Windows.Media.Media3D.Point3D((double)innerRadius * System.Math.Cos(angleFrom), (double)bottomHeight, (double)innerRadius * System.Math.Sin(angleFrom)));
                            undercutMesh.Positions.Add(new System.Windows.Media.Media3D.Point3D((double)innerRadius * System.Math.Cos(angleFrom), (double)bottomHeight, (double)innerRadius * System.Math.Sin(angleFrom)));
                            undercutMesh.Positions.Add(new System.Windows.Media.Media3D.Point3D((double)innerRadius * System.Math.Cos(angleFrom), (double)topHeight, (double)innerRadius * System.Math.Sin(angleFrom)));
                            undercutMesh.Positions.Add(new System.Windows.Media.Media3D.Point3D((double)innerRadius * System.Math.Cos(angleTo), (double)topHeight, (double)innerRadius * System.Math.Sin(angleTo)));
                            undercutMesh.TriangleIndices.Add(0);
                            undercutMesh.TriangleIndices.Add(1);
                            undercutMesh.TriangleIndices.Add(2);
                            undercutMesh.TriangleIndices.Add(3);
                            undercutMesh.TriangleIndices.Add(4);
                            undercutMesh.TriangleIndices.Add(5);
                            // The overlay triangles are (top-to, bottom-to, bottom-from) and
                            // (bottom-from, top-from, top-to), and their shared normal comes from
                            // the first of them.
                            System.Windows.Media.Media3D.Vector3D normal = this.CalculateTriangleNormal(undercutMesh.Positions[0], undercutMesh.Positions[1], undercutMesh.Positions[2]);
                            undercutMesh.Normals.Add(normal);
                            undercutMesh.Normals.Add(normal);
                            undercutMesh.Normals.Add(normal);
                            undercutMesh.Normals.Add(normal);
                            undercutMesh.Normals.Add(normal);
                            undercutMesh.Normals.Add(normal);
                            System.Windows.Media.Media3D.GeometryModel3D undercutModel = new System.Windows.Media.Media3D.GeometryModel3D(undercutMesh, undercutMaterial);
                            dotModel.Children.Add(undercutModel);
                        }
                        for (int side = 0; side < this.m_inNrOfSides; side++)
                        {
                            float angleFrom = (float)(2.0 * System.Math.PI * (double)side) / this.m_inNrOfSides;
                            float angleTo = (float)(2.0 * System.Math.PI * (double)(side + 1)) / this.m_inNrOfSides;
                            System.Windows.Media.Media3D.GeometryModel3D coverModel = new System.Windows.Media.Media3D.GeometryModel3D(new System.Windows.Media.Media3D.MeshGeometry3D
                            {
                                Positions =
                                {
                                    new System.Windows.Media.Media3D.Point3D(0.0, (double)topHeight, 0.0),
                                    new System.Windows.Media.Media3D.Point3D((double)innerRadius * System.Math.Cos(angleTo), (double)topHeight, (double)innerRadius * System.Math.Sin(angleTo)),
                                    new System.Windows.Media.Media3D.Point3D((double)innerRadius * System.Math.Cos(angleFrom), (double)topHeight, (double)innerRadius * System.Math.Sin(angleFrom))
                                },
                                TriangleIndices =
                                {
                                    0,
                                    1,
                                    2
                                },
                                Normals =
                                {
                                    new System.Windows.Media.Media3D.Vector3D(0.0, 1.0, 0.0),
                                    new System.Windows.Media.Media3D.Vector3D(0.0, 1.0, 0.0),
                                    new System.Windows.Media.Media3D.Vector3D(0.0, 1.0, 0.0)
                                }
                            }, undercutMaterial);
                            dotModel.Children.Add(coverModel);
                        }
                    }
                    // dotModel.Clone makes an independent copy for each column, which is needed
                    // because dotModel is cleared and refilled for the next row. The translation
                    // centres the grid: x runs from -extentX/2 to +extentX/2, row 0 sits at z =
                    // +extentZ/2, and later rows move toward -extentZ/2.
                    for (int column = 0; column < inPointsX; column++)
                    {
                        System.Windows.Media.Media3D.Model3DGroup dotCopy = dotModel.Clone();
                        System.Windows.Media.Media3D.Transform3D transform = new System.Windows.Media.Media3D.TranslateTransform3D((double)column * extentX / (double)(inPointsX - 1) - extentX / 2.0, 0.0, extentZ - (double)row * extentZ / (double)(inPointsZ - 1) - extentZ / 2.0);
                        dotCopy.Transform = transform;
                        allDots.Children.Add(dotCopy);
                    }
                }
            }
            else
            {
                // All methods other than Relief build each dot from radialSteps concentric rings,
                // plus one outer fill reaching the square cell edge. Heights come from
                // FallOffGraphArray, and Screen flattens them into colour.
                double radiusRange = maxRadius - minRadius;
                double cellHalfSize = 1.0 / (2.0 * size);
                // lastGraphIndex is the highest valid graph index, and distances from the dot edge
                // are mapped onto 0..lastGraphIndex. Here scaleFactor is half of extentX plus 1.42
                // half pitches on each side, with no plateau or flank margin.
                int lastGraphIndex = (this.GetRelief3DParameter.FallOffGraphArray.Length - 1);
                scaleFactor = ((float)extentX + cellHalfSize * 1.42 * 2.0) / 2.0;
                for (int row = 0; row < inPointsZ; row++)
                {
                    dotModel.Children.Clear();
                    double radius = minRadius + (double)row * radiusRange / (double)(inPointsZ - 1);
                    // The fall-off widths are the horizontal distances over which the graph is
                    // spread in each direction: depth divided by the tangent of the angle. Angles
                    // below 10 degrees count as 10, and exactly 90 degrees gives width 0. For
                    // example, depth 1 at 45 degrees gives width 1.
                    double fallOffWidthX = ((fallOffAngleX == 90.0) ? 0.0 : (depth / System.Math.Tan(System.Math.Max(fallOffAngleX, 10.0) * System.Math.PI / 180.0)));
                    double fallOffWidthY = ((fallOffAngleY == 90.0) ? 0.0 : (depth / System.Math.Tan(System.Math.Max(fallOffAngleY, 10.0) * System.Math.PI / 180.0)));
                    double innerRingRadius = 0.0;
                    double outerRingRadius = 0.0;
                    // Steps 0 to radialSteps - 1 are rings between radius*step/radialSteps and
                    // radius*(step+1)/radialSteps; radius 0.4 with 4 steps gives bounds 0, 0.1,
                    // 0.2, 0.3 and 0.4. The extra final step sets both ring radii to the dot
                    // radius and fills out to the cell border.
                    for (int step = 0; step <= radialSteps; step++)
                    {
                        if (step < radialSteps)
                        {
                            innerRingRadius = radius * (double)step / (double)radialSteps;
                            outerRingRadius = radius * (double)(step + 1) / (double)radialSteps;
                        }
                        else
                        {
                            innerRingRadius = outerRingRadius;
                        }
                        // Distances are measured inward from the dot edge, so the edge is 0 and
                        // the centre is radius. Each becomes a graph index by scaling to
                        // lastGraphIndex over the fall-off width, rounding half away from zero and
                        // capping at lastGraphIndex. A 256-entry graph with width 1 maps distance
                        // 0.25 to 63.75, which gives index 64. A zero width leaves the index at 0.
                        double innerDistance = radius - System.Math.Min(innerRingRadius, radius);
                        double outerDistance = radius - System.Math.Min(outerRingRadius, radius);
                        int indexInnerX = 0;
                        int indexInnerY = 0;
                        int indexOuterX = 0;
                        int indexOuterY = 0;
                        if (fallOffWidthX != 0.0)
                        {
                            indexInnerX = (int)System.Math.Min(System.Math.Round(innerDistance * (double)lastGraphIndex / fallOffWidthX, System.MidpointRounding.AwayFromZero), lastGraphIndex);
                            indexOuterX = (int)System.Math.Min(System.Math.Round(outerDistance * (double)lastGraphIndex / fallOffWidthX, System.MidpointRounding.AwayFromZero), lastGraphIndex);
                        }
                        if (fallOffWidthY != 0.0)
                        {
                            indexInnerY = (int)System.Math.Min(System.Math.Round(innerDistance * (double)lastGraphIndex / fallOffWidthY, System.MidpointRounding.AwayFromZero), lastGraphIndex);
                            indexOuterY = (int)System.Math.Min(System.Math.Round(outerDistance * (double)lastGraphIndex / fallOffWidthY, System.MidpointRounding.AwayFromZero), lastGraphIndex);
                        }
                        // Graph values are read as fractions of depth out of 255. The Min values
                        // keep the lower of the two directional heights.
                        double heightInnerX = depth * (double)this.GetRelief3DParameter.FallOffGraphArray[indexInnerX] / 255.0;
                        double heightInnerY = depth * (double)this.GetRelief3DParameter.FallOffGraphArray[indexInnerY] / 255.0;
                        double heightOuterX = depth * (double)this.GetRelief3DParameter.FallOffGraphArray[indexOuterX] / 255.0;
                        double heightOuterY = depth * (double)this.GetRelief3DParameter.FallOffGraphArray[indexOuterY] / 255.0;
                        double heightInnerMin = System.Math.Min(heightInnerX, heightInnerY);
                        double heightOuterMin = System.Math.Min(heightOuterX, heightOuterY);
                        // innerRatio and outerRatio run from 0 at the dot centre to 1 at its edge.
                        double innerRatio = innerRingRadius / radius;
                        double outerRatio = outerRingRadius / radius;
                        for (int side = 0; side < this.m_inNrOfSides; side++)
                        {
                            // The modulo maps the closing angle 2*pi back to 0, so the square-edge
                            // code below handles the last segment in its first-quadrant branch.
                            float angleFrom = (float)(2.0 * System.Math.PI * (double)side / (double)this.m_inNrOfSides) % (float)(System.Math.PI * 2.0);
                            float angleTo = (float)(2.0 * System.Math.PI * (double)(side + 1) / (double)this.m_inNrOfSides) % (float)(System.Math.PI * 2.0);
                            // The weight is the angle folded into the first quadrant and scaled to
                            // 0..1: 0 on the x axis, 1 on the z axis and 0.5 on the diagonals.
                            // Weight 0 takes the Y-graph height and weight 1 the X-graph height.
                            // The ratio blend then pulls each value toward the lower directional
                            // height near the centre, so both directions agree there.
                            double weightFrom = System.Math.Atan2(System.Math.Abs(System.Math.Sin((double)angleFrom)), System.Math.Abs(System.Math.Cos((double)angleFrom))) * 2.0 / System.Math.PI;
                            double weightTo = System.Math.Atan2(System.Math.Abs(System.Math.Sin((double)angleTo)), System.Math.Abs(System.Math.Cos((double)angleTo))) * 2.0 / System.Math.PI;
                            double innerFrom = heightInnerX * weightFrom + heightInnerY * (1.0 - weightFrom);
                            double innerTo = heightInnerX * weightTo + heightInnerY * (1.0 - weightTo);
                            double outerFrom = heightOuterX * weightFrom + heightOuterY * (1.0 - weightFrom);
                            double outerTo = heightOuterX * weightTo + heightOuterY * (1.0 - weightTo);
                            innerFrom = innerFrom * innerRatio + heightInnerMin * (1.0 - innerRatio);
                            innerTo = innerTo * innerRatio + heightInnerMin * (1.0 - innerRatio);
                            outerFrom = outerFrom * outerRatio + heightOuterMin * (1.0 - outerRatio);
                            outerTo = outerTo * outerRatio + heightOuterMin * (1.0 - outerRatio);
                            System.Windows.Media.Media3D.MeshGeometry3D ringMesh = new System.Windows.Media.Media3D.MeshGeometry3D();
                            System.Windows.Media.Color color;
                            // Screen previews are flat. The inner height sets the colour by linear
                            // interpolation per channel from the zero-depth colour to the base
                            // colour, and then all four heights are zeroed. With depth 1 and
                            // innerFrom 0.5: blue 117 + 20 = 137, green 49 + 30 = 79, red -21 +
                            // 170 = 149. The outer fill step and a zero depth use the base colour.
                            if (this.GetOutputParameter.PrintingMethod == (int)CAMInterOpLib._EPrintingMethod.PrintingMethod_Screen)
                            {
                                if (step < radialSteps && depth > 0.0)
                                {
                                    int blueValue = (int)(innerFrom * (double)(blue - zeroDepthBlue) / depth) + zeroDepthBlue;
                                    int greenValue = (int)(innerFrom * (double)(green - zeroDepthGreen) / depth) + zeroDepthGreen;
                                    int redValue = (int)(innerFrom * (double)(red - zeroDepthRed) / depth) + zeroDepthRed;
                                    color = new System.Windows.Media.Color
                                    {
                                        R = (byte)redValue,
                                        G = (byte)greenValue,
                                        B = (byte)blueValue,
                                        A = byte.MaxValue
                                    };
                                }
                                else
                                {
                                    color = this.colMatColor;
                                }
                                outerFrom = 0.0;
                                outerTo = 0.0;
                                innerFrom = 0.0;
                                innerTo = 0.0;
                            }
                            else
                            {
                                // Other methods keep the graph heights but shift them down by
                                // depth, so a graph value of 255 lands on y = 0 and lower values
                                // fall below it.
                                color = this.colMatColor;
                                outerFrom -= depth;
                                outerTo -= depth;
                                innerFrom -= depth;
                                innerTo -= depth;
                            }
                            // Each ring corner is passed through MathUtils.Clip with bounds of
                            // plus and minus cellHalfSize, the edges of the dot's own square cell.
                            // The outside test below compares the results against the same bound.
                            float outerFromX = (float)GALDEVIO.Zaldavex.BasicCLRLib.MathUtils.Clip(outerRingRadius * System.Math.Cos((double)angleFrom), -cellHalfSize, cellHalfSize);
                            float outerFromZ = (float)GALDEVIO.Zaldavex.BasicCLRLib.MathUtils.Clip(outerRingRadius * System.Math.Sin((double)angleFrom), -cellHalfSize, cellHalfSize);
                            float outerToX = (float)GALDEVIO.Zaldavex.BasicCLRLib.MathUtils.Clip(outerRingRadius * System.Math.Cos((double)angleTo), -cellHalfSize, cellHalfSize);
                            float outerToZ = (float)GALDEVIO.Zaldavex.BasicCLRLib.MathUtils.Clip(outerRingRadius * System.Math.Sin((double)angleTo), -cellHalfSize, cellHalfSize);
                            float innerFromX = (float)GALDEVIO.Zaldavex.BasicCLRLib.MathUtils.Clip(innerRingRadius * System.Math.Cos((double)angleFrom), -cellHalfSize, cellHalfSize);
                            float innerFromZ = (float)GALDEVIO.Zaldavex.BasicCLRLib.MathUtils.Clip(innerRingRadius * System.Math.Sin((double)angleFrom), -cellHalfSize, cellHalfSize);
                            float innerToX = (float)GALDEVIO.Zaldavex.BasicCLRLib.MathUtils.Clip(innerRingRadius * System.Math.Cos((double)angleTo), -cellHalfSize, cellHalfSize);
                            float innerToZ = (float)GALDEVIO.Zaldavex.BasicCLRLib.MathUtils.Clip(innerRingRadius * System.Math.Sin((double)angleTo), -cellHalfSize, cellHalfSize);
                            // The final step joins the dot edge to the square cell border. For
                            // each segment it finds where the rays at angleFrom and angleTo meet
                            // the square of half size cellHalfSize. It then builds a quad from the
                            // two ring points to those two border points.
                            if (step == radialSteps)
                            {
                                float edgeFromX;
                                float edgeToX;
                                float edgeFromZ;
                                float edgeToZ;
                                // The border point is found per quadrant, with 3pi/2, pi and pi/2
                                // as quadrant starts. An offset up to pi/4 hits one edge, with the
                                // other coordinate equal to tan(offset) times the half size. A
                                // larger offset hits the next edge, with the other coordinate
                                // equal to cot(offset) times the half size, written as tan(offset
                                // - pi/2) times minus the half size.
                                if ((double)angleFrom > 4.71238898038469)
                                {
                                    float offset = angleFrom - 4.712389f;
                                    float edgeZ = (((double)offset > System.Math.PI / 4.0) ? ((float)(System.Math.Tan((double)offset - System.Math.PI / 2.0) * -cellHalfSize)) : ((float)cellHalfSize));
                                    edgeFromX = (((double)offset <= System.Math.PI / 4.0) ? ((float)(System.Math.Tan((double)offset) * cellHalfSize)) : ((float)cellHalfSize));
                                    edgeFromZ = 0f - edgeZ;
                                }
                                else if ((double)angleFrom > System.Math.PI)
                                {
                                    float offset = angleFrom - 3.1415927f;
                                    float edgeX = (((double)offset > System.Math.PI / 4.0) ? ((float)(System.Math.Tan((double)offset - System.Math.PI / 2.0) * -cellHalfSize)) : ((float)cellHalfSize));
                                    float edgeZ = (((double)offset <= System.Math.PI / 4.0) ? ((float)(System.Math.Tan((double)offset) * cellHalfSize)) : ((float)cellHalfSize));
                                    edgeFromX = 0f - edgeX;
                                    edgeFromZ = 0f - edgeZ;
                                }
                                else if ((double)angleFrom > System.Math.PI / 2.0)
                                {
                                    float offset = angleFrom - 1.5707964f;
                                    float edgeZ = (((double)offset > System.Math.PI / 4.0) ? ((float)(System.Math.Tan((double)offset - System.Math.PI / 2.0) * -cellHalfSize)) : ((float)cellHalfSize));
                                    edgeFromX = 0f - (((double)offset <= System.Math.PI / 4.0) ? ((float)(System.Math.Tan((double)offset) * cellHalfSize)) : ((float)cellHalfSize));
                                    edgeFromZ = edgeZ;
                                }
                                else
                                {
                                    // In the first quadrant with half size 0.5, 30 degrees gives
                                    // (0.5, 0.289) on the +x edge, and 60 degrees gives (0.289,
                                    // 0.5) on the +z edge.
                                    edgeFromX = (((double)angleFrom > System.Math.PI / 4.0) ? ((float)(System.Math.Tan((double)angleFrom - System.Math.PI / 2.0) * -cellHalfSize)) : ((float)cellHalfSize));
                                    edgeFromZ = (((double)angleFrom <= System.Math.PI / 4.0) ? ((float)(System.Math.Tan((double)angleFrom) * cellHalfSize)) : ((float)cellHalfSize));
                                }
                                // The same quadrant logic is repeated for angleTo.
                                if ((double)angleTo > 4.71238898038469)
                                {
                                    float offset = angleTo - 4.712389f;
                                    float edgeZ = (((double)offset > System.Math.PI / 4.0) ? ((float)(System.Math.Tan((double)offset - System.Math.PI / 2.0) * -cellHalfSize)) : ((float)cellHalfSize));
                                    edgeToX = (((double)offset <= System.Math.PI / 4.0) ? ((float)(System.Math.Tan((double)offset) * cellHalfSize)) : ((float)cellHalfSize));
                                    edgeToZ = 0f - edgeZ;
                                }
                                else if ((double)angleTo > System.Math.PI)
                                {
                                    float offset = angleTo - 3.1415927f;
                                    float edgeX = (((double)offset > System.Math.PI / 4.0) ? ((float)(System.Math.Tan((double)offset - System.Math.PI / 2.0) * -cellHalfSize)) : ((float)cellHalfSize));
                                    float edgeZ = (((double)offset <= System.Math.PI / 4.0) ? ((float)(System.Math.Tan((double)offset) * cellHalfSize)) : ((float)cellHalfSize));
                                    edgeToX = 0f - edgeX;
                                    edgeToZ = 0f - edgeZ;
                                }
                                else if ((double)angleTo > System.Math.PI / 2.0)
                                {
                                    float offset = angleTo - 1.5707964f;
                                    float edgeZ = (((double)offset > System.Math.PI / 4.0) ? ((float)(System.Math.Tan((double)offset - System.Math.PI / 2.0) * -cellHalfSize)) : ((float)cellHalfSize));
                                    edgeToX = 0f - (((double)offset <= System.Math.PI / 4.0) ? ((float)(System.Math.Tan((double)offset) * cellHalfSize)) : ((float)cellHalfSize));
                                    edgeToZ = edgeZ;
                                }
                                else
                                {
                                    edgeToX = (((double)angleTo > System.Math.PI / 4.0) ? ((float)(System.Math.Tan((double)angleTo - System.Math.PI / 2.0) * -cellHalfSize)) : ((float)cellHalfSize));
                                    edgeToZ = (((double)angleTo <= System.Math.PI / 4.0) ? ((float)(System.Math.Tan((double)angleTo) * cellHalfSize)) : ((float)cellHalfSize));
                                }
                                // The two triangles are (edgeTo, innerFrom, innerTo) and
                                // (innerFrom, edgeTo, edgeFrom). The border points take the ring
                                // heights, so the fill is level along each ray, and every normal
                                // is +y.
                                ringMesh.Positions.Add(new System.Windows.Media.Media3D.Point3D((double)edgeToX, (double)(float)innerTo, (double)edgeToZ));
                                ringMesh.Positions.Add(new System.Windows.Media.Media3D.Point3D((double)innerFromX, (double)(float)innerFrom, (double)innerFromZ));
                                ringMesh.Positions.Add(new System.Windows.Media.Media3D.Point3D((double)innerToX, (double)(float)innerTo, (double)innerToZ));
                                ringMesh.Positions.Add(new System.Windows.Media.Media3D.Point3D((double)innerFromX, (double)(float)innerFrom, (double)innerFromZ));
                                ringMesh.Positions.Add(new System.Windows.Media.Media3D.Point3D((double)edgeToX, (double)(float)innerTo, (double)edgeToZ));
                                ringMesh.Positions.Add(new System.Windows.Media.Media3D.Point3D((double)edgeFromX, (double)(float)innerFrom, (double)edgeFromZ));
                                ringMesh.TriangleIndices.Add(0);
                                ringMesh.TriangleIndices.Add(1);
                                ringMesh.TriangleIndices.Add(2);
                                ringMesh.TriangleIndices.Add(3);
                                ringMesh.TriangleIndices.Add(4);
                                ringMesh.TriangleIndices.Add(5);
                                ringMesh.Normals.Add(new System.Windows.Media.Media3D.Vector3D(0.0, 1.0, 0.0));
                                ringMesh.Normals.Add(new System.Windows.Media.Media3D.Vector3D(0.0, 1.0, 0.0));
                                ringMesh.Normals.Add(new System.Windows.Media.Media3D.Vector3D(0.0, 1.0, 0.0));
                                ringMesh.Normals.Add(new System.Windows.Media.Media3D.Vector3D(0.0, 1.0, 0.0));
                                ringMesh.Normals.Add(new System.Windows.Media.Media3D.Vector3D(0.0, 1.0, 0.0));
                                ringMesh.Normals.Add(new System.Windows.Media.Media3D.Vector3D(0.0, 1.0, 0.0));
                            }
                            else
                            {
                                // A ring segment whose four clipped corners all sit at or beyond
                                // the same cell edge lies wholly outside the cell and is replaced
                                // by a degenerate mesh.
                                float limit = (float)cellHalfSize;
                                bool outside = false;
                                if ((outerFromX >= limit && outerToX >= limit && innerFromX >= limit && innerToX >= limit) || (outerFromX <= 0f - limit && outerToX <= 0f - limit && innerFromX <= 0f - limit && innerToX <= 0f - limit) || (outerFromZ >= limit && outerToZ >= limit && innerFromZ >= limit && innerToZ >= limit) || (outerFromZ <= 0f - limit && outerToZ <= 0f - limit && innerFromZ <= 0f - limit && innerToZ <= 0f - limit))
                                {
                                    outside = true;
                                }
                                if (!outside)
                                {
                                    // A ring segment is the two triangles (innerFrom, innerTo,
                                    // outerTo) and (innerFrom, outerTo, outerFrom), sharing the
                                    // first triangle's normal. On the innermost ring the two inner
                                    // points coincide at the centre with the same height,
                                    // collapsing the first triangle. It is therefore written as
                                    // origin points with +y normals, and the normal comes from the
                                    // second triangle.
                                    if (innerRingRadius > 0.0)
                                    {
                                        ringMesh.Positions.Add(new System.Windows.Media.Media3D.Point3D((double)innerFromX, (double)(float)innerFrom, (double)innerFromZ));
                                        ringMesh.Positions.Add(new System.Windows.Media.Media3D.Point3D((double)innerToX, (double)(float)innerTo, (double)innerToZ));
                                        ringMesh.Positions.Add(new System.Windows.Media.Media3D.Point3D((double)outerToX, (double)(float)outerTo, (double)outerToZ));
                                    }
                                    else
                                    {
                                        ringMesh.Positions.Add(new System.Windows.Media.Media3D.Point3D(0.0, 0.0, 0.0));
                                        ringMesh.Positions.Add(new System.Windows.Media.Media3D.Point3D(0.0, 0.0, 0.0));
                                        ringMesh.Positions.Add(new System.Windows.Media.Media3D.Point3D(0.0, 0.0, 0.0));
                                    }
                                    ringMesh.Positions.Add(new System.Windows.Media.Media3D.Point3D((double)innerFromX, (double)(float)innerFrom, (double)innerFromZ));
                                    ringMesh.Positions.Add(new System.Windows.Media.Media3D.Point3D((double)outerToX, (double)(float)outerTo, (double)outerToZ));
                                    ringMesh.Positions.Add(new System.Windows.Media.Media3D.Point3D((double)outerFromX, (double)(float)outerFrom, (double)outerFromZ));
                                    ringMesh.TriangleIndices.Add(0);
                                    ringMesh.TriangleIndices.Add(1);
                                    ringMesh.TriangleIndices.Add(2);
                                    ringMesh.TriangleIndices.Add(3);
                                    ringMesh.TriangleIndices.Add(4);
                                    ringMesh.TriangleIndices.Add(5);
                                    if (innerRingRadius > 0.0)
                                    {
                                        System.Windows.Media.Media3D.Vector3D normal = this.CalculateTriangleNormal(ringMesh.Positions[0], ringMesh.Positions[1], ringMesh.Positions[2]);
                                        ringMesh.Normals.Add(normal);
                                        ringMesh.Normals.Add(normal);
                                        ringMesh.Normals.Add(normal);
                                        ringMesh.Normals.Add(normal);
                                        ringMesh.Normals.Add(normal);
                                        ringMesh.Normals.Add(normal);
                                    }
                                    else
                                    {
                                        ringMesh.Normals.Add(new System.Windows.Media.Media3D.Vector3D(0.0, 1.0, 0.0));
                                        ringMesh.Normals.Add(new System.Windows.Media.Media3D.Vector3D(0.0, 1.0, 0.0));
                                        ringMesh.Normals.Add(new System.Windows.Media.Media3D.Vector3D(0.0, 1.0, 0.0));
                                        System.Windows.Media.Media3D.Vector3D outerNormal = this.CalculateTriangleNormal(ringMesh.Positions[3], ringMesh.Positions[4], ringMesh.Positions[5]);
                                        ringMesh.Normals.Add(outerNormal);
                                        ringMesh.Normals.Add(outerNormal);
                                        ringMesh.Normals.Add(outerNormal);
                                    }
                                }
                                else
                                {
                                    // Outside segments still get six origin vertices and six +y
                                    // normals, so every segment adds one model to the row.
                                    ringMesh.Positions.Add(new System.Windows.Media.Media3D.Point3D(0.0, 0.0, 0.0));
                                    ringMesh.Positions.Add(new System.Windows.Media.Media3D.Point3D(0.0, 0.0, 0.0));
                                    ringMesh.Positions.Add(new System.Windows.Media.Media3D.Point3D(0.0, 0.0, 0.0));
                                    ringMesh.Positions.Add(new System.Windows.Media.Media3D.Point3D(0.0, 0.0, 0.0));
                                    ringMesh.Positions.Add(new System.Windows.Media.Media3D.Point3D(0.0, 0.0, 0.0));
                                    ringMesh.Positions.Add(new System.Windows.Media.Media3D.Point3D(0.0, 0.0, 0.0));
                                    ringMesh.TriangleIndices.Add(0);
                                    ringMesh.TriangleIndices.Add(1);
                                    ringMesh.TriangleIndices.Add(2);
                                    ringMesh.TriangleIndices.Add(3);
                                    ringMesh.TriangleIndices.Add(4);
                                    ringMesh.TriangleIndices.Add(5);
                                    ringMesh.Normals.Add(new System.Windows.Media.Media3D.Vector3D(0.0, 1.0, 0.0));
                                    ringMesh.Normals.Add(new System.Windows.Media.Media3D.Vector3D(0.0, 1.0, 0.0));
                                    ringMesh.Normals.Add(new System.Windows.Media.Media3D.Vector3D(0.0, 1.0, 0.0));
                                    ringMesh.Normals.Add(new System.Windows.Media.Media3D.Vector3D(0.0, 1.0, 0.0));
                                    ringMesh.Normals.Add(new System.Windows.Media.Media3D.Vector3D(0.0, 1.0, 0.0));
                                    ringMesh.Normals.Add(new System.Windows.Media.Media3D.Vector3D(0.0, 1.0, 0.0));
                                }
                            }
                            // Each segment gets its own brush and material because the Screen
                            // colour differs per ring. BackMaterial makes the surface visible from
                            // both sides.
                            System.Windows.Media.Media3D.Material ringMaterial = new System.Windows.Media.Media3D.DiffuseMaterial(new System.Windows.Media.SolidColorBrush(color));
                            System.Windows.Media.Media3D.GeometryModel3D ringModel = new System.Windows.Media.Media3D.GeometryModel3D(ringMesh, ringMaterial)
                            {
                                BackMaterial = ringMaterial
                            };
                            dotModel.Children.Add(ringModel);
                        }
                    }
                    // As in the Relief branch, each column receives an independent clone of this
                    // row's model, placed by the same centring translation.
                    for (int column = 0; column < inPointsX; column++)
                    {
                        System.Windows.Media.Media3D.Model3DGroup dotCopy = dotModel.Clone();
                        System.Windows.Media.Media3D.Transform3D transform = new System.Windows.Media.Media3D.TranslateTransform3D((double)column * extentX / (double)(inPointsX - 1) - extentX / 2.0, 0.0, extentZ - (double)row * extentZ / (double)(inPointsZ - 1) - extentZ / 2.0);
                        dotCopy.Transform = transform;
                        allDots.Children.Add(dotCopy);
                    }
                }
            }
            // The finished dot grid is added as one group, after the ground plane in the Relief
            // case.
            this.m_Relief3DContent.Children.Add(allDots);
            // The trackball is rescaled by the ratio of the new scale factor to the last one, so
            // going from half-width 5 to half-width 10 passes 2. While m_dbLastScaleFactor is NaN
            // the call is skipped, and the stored value is updated in every case.
            if (!double.IsNaN(this.m_dbLastScaleFactor))
            {
                this.GetArrangerVM().AppendScaleValueToTrackball(scaleFactor / this.m_dbLastScaleFactor);
            }
            this.m_dbLastScaleFactor = scaleFactor;
        }
    }
}
