/*
 * Builds Unity meshes procedurally with static methods: flat shapes in the XY plane (quad, strip,
 * rounded rectangle, border band, bar and chart shapes) and a sphere made by subdividing an
 * octahedron. The filled flat shapes mostly share one convention: the top-left corner is at the
 * origin, x grows right and y grows downward as negative values, normals are -Vector3.forward, and
 * triangles are wound clockwise as seen from -z, which Unity treats as front-facing. Nearly every
 * Mesh-returning method takes an optional refMesh, which it clears and refills in place; without
 * one it creates a new Mesh. The rounded rectangle is fan-triangulated from the outline that its
 * out-parameter overload writes. The sphere builder runs its private helpers in a fixed order:
 * build, normalize, UV, tangents, then scale.
 */
using System;
using System.Linq;
using UnityEngine;

namespace syvelin.Unity
{
    /// <summary>
    /// The class has no fields, so calls affect one another only through a refMesh they share.
    /// </summary>
    public class MeshFactory
    {


        #region BasicShapes

        /// <summary>
        /// Builds a width-by-height quad that hangs down from the origin: vertices 0 and 1 lie on y
        /// = -height, and vertices 2 and 3 lie on y = 0. The triangles (0,2,1) and (2,3,1) are
        /// clockwise as seen from -z, the side the normals face. UV v is 0 on the bottom edge and 1
        /// on the top, so a texture appears upright.
        /// </summary>
        public static Mesh CreateQuad(float width, float height, Mesh refMesh = null)
        {
			var vertices = new Vector3[]
			{
                new Vector3(0, -height, 0),
                new Vector3(width, -height, 0),
                new Vector3(0, 0, 0),
                new Vector3(width, 0, 0)
            };
			var normals = new Vector3[]
			{
				-Vector3.forward,
				-Vector3.forward,
				-Vector3.forward,
				-Vector3.forward
			};
			var uv = new Vector2[]
			{
				new Vector2(0,0),
				new Vector2(1,0),
				new Vector2(0,1),
				new Vector2(1,1)
			};
			var colors = new Color[] { Color.white, Color.white, Color.white, Color.white };
            var triangles = new int[] { 0, 2, 1, 2, 3, 1 };
            var mesh = refMesh;
            if (mesh == null)
				mesh = new Mesh ();
			// Clearing first drops the old triangle indices, so a reused mesh can take a shorter
			// vertex array without indices that point past its end. Vertices go in before
			// triangles for the same reason.
			mesh.Clear ();
            mesh.vertices = vertices;
            mesh.normals = normals;
            mesh.triangles = triangles;
            mesh.uv = uv;
			return mesh;
		}

		/// <summary>
		/// Builds a horizontal strip from x = 0 to length and from y = 0 down to -thickness, split
		/// into steps - 1 quads by steps columns of two vertices each. For length 10 and steps 3,
		/// the columns sit at x = 0, 5 and 10 with u = 0, 0.5 and 1. Even indices form the top row
		/// with v = 1 and odd indices the bottom row with v = 0.
		/// </summary>
		public static Mesh CreateLine (float length, float thickness, int steps = 3, Mesh refMesh = null)
		{
            // One quad needs at least two columns, and the clamp also keeps the divisor steps - 1
            // below from being zero.
            if (steps < 2)
                steps = 2;
            var vertCount = steps * 2;
            var vertices = new Vector3[vertCount];
            var norms = new Vector3[vertCount];
            var uvs = new Vector2[vertCount];
            var colors = new Color[vertCount];

            float deltaLength = length / (steps - 1);
            int index = 0;
            for (int i = 0; i < vertCount; i += 2)
            {
                float currentLength = deltaLength * index;
                // A length of 0 makes this 0/0, which is NaN in float arithmetic, so every u
                // becomes NaN.
                float uvx = currentLength / length;
                vertices[i] = new Vector3(currentLength, 0, 0);
                vertices[i + 1] = new Vector3(currentLength, -thickness, 0);
                uvs[i] = new Vector2(uvx, 1);
                uvs[i + 1] = new Vector2(uvx, 0);
                norms[i] = norms[i + 1] = -Vector3.forward;
                colors[i] = colors[i + 1] = Color.white;
                index++;
            }
            // Each quad needs six indices, so steps 3 gives 12.
            var triangles = new int[(steps - 1) * 6];
            
            index = 0;
            for(int i = 0; i < triangles.Length; i+=6)
            {
                // The quad starting at column index/2 is split into top-left, top-right,
                // bottom-left and then bottom-right, bottom-left, top-right, both clockwise from
                // -z. The second triangle copies two entries already written instead of computing
                // them again.
                triangles[i] = index;
                triangles[i + 1] = index + 2;
                triangles[i + 2] = index + 1;
                triangles[i + 3] = index + 3;
                triangles[i + 4] = triangles[i + 2];
                triangles[i + 5] = triangles[i + 1];
                // Moves on one column, which is two vertices.
                index += 2;
            }

            var mesh = refMesh;
            if (mesh == null)
                mesh = new Mesh();
            mesh.Clear();
            mesh.vertices = vertices;
            mesh.normals = norms;
            mesh.uv = uvs;
            mesh.colors = colors;
            mesh.triangles = triangles;
            return mesh;
        }

        /// <summary>
        /// A plain w-by-h rectangle is a two-column strip whose thickness h becomes its height,
        /// extending down from the origin.
        /// </summary>
        public static Mesh Rectangle(float w, float h, Mesh refMesh = null)
        {
            return CreateLine(w, h, 2, refMesh);
        }
        /// <summary>
        /// Fills a rounded rectangle as a triangle fan around vertex 0 of the outline that the
        /// out-parameter overload writes. corners is a bit mask: 1 top-left, 2 top-right, 4
        /// bottom-right, 8 bottom-left. Each set bit rounds that corner with steps vertices on a
        /// quarter arc of radius, and each clear bit leaves a single sharp corner vertex.
        /// </summary>
        public static Mesh CreateRectangle(float w, float h, float radius, int steps = 2, int corners = 15, Mesh refMesh = null)
        {
            // With no radius, no rounded corner, or fewer than two arc points, the result falls
            // back to a plain two-triangle rectangle.
            if (radius == 0 || corners == 0 || steps < 2)
                return CreateLine(w, h,2);

            Vector3[] vertices;
            Vector3[] normals;
            Vector2[] uv;
            Color[] colors;


            CreateRectangle(w, h, radius, steps, corners,
                out vertices,
                out normals,
                out uv,
                out colors);
            int vertTotal = vertices.Length;
            // A fan over N outline vertices has N - 2 triangles, and 6 + (N - 4) * 3 equals 3N - 6
            // indices. With corners 15 and steps 2 the outline has 8 vertices, which gives 18
            // indices.
            int[] triangles = new int[6+ (vertTotal-4)*3];
            int index = 0;
            for (int i = 0; i < triangles.Length; i+=3)
            {
                // The first triangle is (0,1,2), after which index is 3. Each later triangle is
                // (index, 0, index - 1), the same cyclic order as (0, index - 1, index), so every
                // fan triangle keeps the outline's clockwise winding. A fan from one vertex covers
                // the shape only because the outline is convex.
                if(i == 0)
                {
                    triangles[i] = index;
                    triangles[i + 1] = index + 1;
                    triangles[i + 2] = index + 2;
                    index = 3;
                }
                else
                {
                    triangles[i] = index;
                    triangles[i + 1] = 0;
                    triangles[i + 2] = index-1;
                    index++;
                }
            }


            var mesh = refMesh;
            if (mesh == null)
                mesh = new Mesh();
            mesh.Clear();
            mesh.vertices = vertices;
            mesh.normals = normals;
            mesh.uv = uv;
            mesh.colors = colors;
            mesh.triangles = triangles;
            return mesh;
        }

        /// <summary>
        /// Writes the rounded rectangle outline clockwise, starting at the left end of the top-left
        /// corner, with a normal, a UV and a white color for each vertex. The arcs place points at
        /// x = sin(angle) and y = cos(angle), so each corner begins where the previous side ends:
        /// top-left sweeps 1.5π to 2π, and the next corners start at 2π, 2.5π and 3π. steps must be
        /// at least 2; the Mesh overload ensures this, and a value of 1 divides by zero.
        /// </summary>
        public static void CreateRectangle(float w, float h,float radius, int steps, int corners,
            out Vector3[] vertices,
            out Vector3[] normals,
            out Vector2[] uv,
            out Color[] colors)
        {
            // Each arc covers a quarter turn in steps - 1 increments, so steps 4 gives π/6 per
            // increment.
            var deltaAngle = (Mathf.PI * 0.5f) / (steps - 1);
            int count = 0;
            // Vertex count is steps for each rounded corner and one for each sharp corner. corners
            // 5 with steps 4 gives 4 + 1 + 4 + 1 = 10.
            count += ((corners & 1) == 1) ? steps : 1;
            count += ((corners & 2) == 2) ? steps : 1;
            count += ((corners & 4) == 4) ? steps : 1;
            count += ((corners & 8) == 8) ? steps : 1;
            vertices = new Vector3[count];
            normals = new Vector3[count];
            uv = new Vector2[count];
            colors = new Color[count];
            int index = 0;

            float startAngle = Mathf.PI * 1.5f;
            if ((corners & 1) == 1)
            {
                for (int i = 0; i < steps; ++i)
                {
                    var angle = startAngle + i * deltaAngle;
                    // The centre is (radius, -radius). At 1.5π the point is (0, -radius) on the
                    // left edge, and at 2π it is (radius, 0) on the top edge.
                    vertices[index] = new Vector3(Mathf.Sin(angle) * radius + radius, Mathf.Cos(angle) * radius - radius, 0);
                    normals[index] = -Vector3.forward;
                    // u = x / w and v = 1 - y / -h, which equals 1 + y / h. The top edge (y = 0)
                    // gets v = 1 and the bottom edge (y = -h) gets v = 0, matching the UVs of the
                    // sharp corners.
                    uv[index] = new Vector2(vertices[index].x / w, 1 -vertices[index].y/ -h);
                    colors[index] = Color.white;
                    index += 1;
                }
            }
            else
            {
                // A sharp corner is the exact top-left point with its matching corner UV.
                vertices[index] = new Vector3(0, 0, 0);
                normals[index] = -Vector3.forward;
                uv[index] = new Vector2(0, 1);
                colors[index] = Color.white;
                index += 1;
            }

            startAngle = Mathf.PI * 2;
            if ((corners & 2) == 2)
            {
                for (int i = 0; i < steps; ++i)
                {
                    var angle = startAngle + i * deltaAngle;
                    // The centre is (w - radius, -radius). The arc runs from (w - radius, 0) on
                    // the top edge to (w, -radius) on the right edge.
                    vertices[index] = new Vector3(Mathf.Sin(angle) * radius + (w - radius),
                        Mathf.Cos(angle) * radius - radius, 0);
                    normals[index] = -Vector3.forward;
                    uv[index] = new Vector2(vertices[index].x / w, 1 - vertices[index].y / -h);
                    colors[index] = Color.white;
                    index += 1;
                }
            }
            else
            {
                vertices[index] = new Vector3(w, 0, 0);
                normals[index] = -Vector3.forward;
                uv[index] = new Vector2(1, 1);
                colors[index] = Color.white;
                index += 1;
            }

            startAngle = Mathf.PI * 2.5f;
            if ((corners & 4) == 4)
            {
                for (int i = 0; i < steps; ++i)
                {
                    var angle = startAngle + i * deltaAngle;
                    // The centre is (w - radius, -(h - radius)). The arc runs from (w, -(h -
                    // radius)) on the right edge to (w - radius, -h) on the bottom edge.
                    vertices[index] = new Vector3(Mathf.Sin(angle) * radius + (w - radius), Mathf.Cos(angle) * radius - (h - radius), 0);
                    normals[index] = -Vector3.forward;
                    // Uses the same UV mapping as the top corners, written as 1 - (-y / h).
                    uv[index] = new Vector2(vertices[index].x / w,
                        1 - 
                        (-vertices[index].y / h));
                    colors[index] = Color.white;
                    index += 1;
                }
            }
            else
            {
                vertices[index] = new Vector3(w, -h, 0);
                normals[index] = -Vector3.forward;
                uv[index] = new Vector2(1, 0);
                colors[index] = Color.white;
                index += 1;
            }

            startAngle = Mathf.PI * 3;
            if ((corners & 8) == 8)
            {
                for (int i = 0; i < steps; ++i)
                {
                    var angle = startAngle + i * deltaAngle;
                    // The centre is (radius, -(h - radius)). The arc runs from (radius, -h) on the
                    // bottom edge up to (0, -(h - radius)) on the left edge, which leads back
                    // toward vertex 0.
                    vertices[index] = new Vector3(Mathf.Sin(angle) * radius + radius, Mathf.Cos(angle) * radius - (h - radius), 0);
                    normals[index] = -Vector3.forward;
                    uv[index] = new Vector2(vertices[index].x / w, 1 - (-vertices[index].y / h));
                    colors[index] = Color.white;
                    index += 1;
                }
            }
            else
            {
                vertices[index] = new Vector3(0, -h, 0);
                normals[index] = -Vector3.forward;
                uv[index] = new Vector2(0, 0);
                colors[index] = Color.white;
                index += 1;
            }
        }

        /// <summary>
        /// Computes the same outline as the out-parameter CreateRectangle, but only positions and
        /// white colors, plus one trailing entry that repeats the first so that walking the array
        /// end to end returns to the start. steps must again be at least 2.
        /// </summary>
        public static void CreateLineRectangle(float w, float h, float radius, int steps, int corners,
            out Vector3[] vertices,
            out Color[] colors)
        {
            var deltaAngle = (Mathf.PI * 0.5f) / (steps - 1);
            int count = 0;
            count += ((corners & 1) == 1) ? steps : 1;
            count += ((corners & 2) == 2) ? steps : 1;
            count += ((corners & 4) == 4) ? steps : 1;
            count += ((corners & 8) == 8) ? steps : 1;
            // There are count + 1 entries: the corners fill 0..count-1, and index count receives
            // the copy of vertex 0.
            vertices = new Vector3[count+1];
            colors = new Color[count+1];
            int index = 0;
            float startAngle = Mathf.PI * 1.5f;
            if ((corners & 1) == 1)
            {
                for (int i = 0; i < steps; ++i)
                {
                    var angle = startAngle + i * deltaAngle;
                    vertices[index] = new Vector3(Mathf.Sin(angle) * radius + radius, Mathf.Cos(angle) * radius - radius, 0);
                    colors[index] = Color.white;
                    index += 1;
                }
            }
            else
            {
                vertices[index] = new Vector3(0, 0, 0);
                colors[index] = Color.white;
                index += 1;
            }

            startAngle = Mathf.PI * 2;
            if ((corners & 2) == 2)
            {
                for (int i = 0; i < steps; ++i)
                {
                    var angle = startAngle + i * deltaAngle;
                    vertices[index] = new Vector3(Mathf.Sin(angle) * radius + (w - radius),
                        Mathf.Cos(angle) * radius - radius, 0);
                    colors[index] = Color.white;
                    index += 1;
                }
            }
            else
            {
                vertices[index] = new Vector3(w, 0, 0);
                colors[index] = Color.white;
                index += 1;
            }

            startAngle = Mathf.PI * 2.5f;
            if ((corners & 4) == 4)
            {
                for (int i = 0; i < steps; ++i)
                {
                    var angle = startAngle + i * deltaAngle;
                    vertices[index] = new Vector3(Mathf.Sin(angle) * radius + (w - radius), Mathf.Cos(angle) * radius - (h - radius), 0);
                    colors[index] = Color.white;
                    index += 1;
                }
            }
            else
            {
                vertices[index] = new Vector3(w, -h, 0);
                colors[index] = Color.white;
                index += 1;
            }

            startAngle = Mathf.PI * 3;
            if ((corners & 8) == 8)
            {
                for (int i = 0; i < steps; ++i)
                {
                    var angle = startAngle + i * deltaAngle;
                    vertices[index] = new Vector3(Mathf.Sin(angle) * radius + radius, Mathf.Cos(angle) * radius - (h - radius), 0);
                    colors[index] = Color.white;
                    index += 1;
                }
            }
            else
            {
                vertices[index] = new Vector3(0, -h, 0);
                colors[index] = Color.white;
                index += 1;
            }
            // The copy is made after the loops because vertex 0 is known only once the first
            // corner has been written.
            vertices[count] = vertices[0];
            colors[count] = colors[0];
        }


        /// <summary>
        /// Builds a band of width thickness along a rectangle outline, rounded or not, from two
        /// rings of N = lineVertCount vertices. Ring one, at indices 0..N-1, traces the w-by-h
        /// outline. Ring two, at N..2N-1, traces a parallel outline thickness inside it when bInner
        /// is true and outside it otherwise. corners uses the same bit mask as CreateRectangle.
        /// fade 1 makes ring one transparent and fade 2 makes ring two transparent, so the alpha
        /// fades across the band; any other value keeps both opaque.
        /// </summary>
        public static Mesh CreateBorder(float w, float h,float thickness, bool bInner = false,
            float radius = 0, int steps = 2, int corners = 15, int fade = 0, Mesh refMesh = null)
        {
            // Counts per corner: vertices on one ring, and six indices per vertex, because each
            // outline vertex starts one quad to the next vertex and the last one wraps to vertex
            // 0. Corners 15 with steps 3 gives N = 12 and 72 indices.
            int vertCount = 0;
            int triCount = 0;
            if((corners & 1) == 1)
            {
                vertCount += steps;
                triCount += steps * 6;
            }
            else
            {
                vertCount += 1;
                triCount += 6;
            }
            if ((corners & 2) == 2)
            {
                vertCount += steps;
                triCount += steps * 6;
            }
            else
            {
                vertCount += 1;
                triCount += 6;
            }
            if ((corners & 4) == 4)
            {
                vertCount += steps;
                triCount += steps * 6;
            }
            else
            {
                vertCount += 1;
                triCount += 6;
            }
            if ((corners & 8) == 8)
            {
                vertCount += steps;
                triCount += steps * 6;
            }
            else
            {
                vertCount += 1;
                triCount += 6;
            }
            int lineVertCount = vertCount;
            // Two rings, so the vertex arrays hold twice N.
            vertCount *= 2;
            Vector3[] vertices = new Vector3[vertCount];
            Vector3[] normals = new Vector3[vertCount];
            Vector2[] uv = new Vector2[vertCount];
            Color[] colors = new Color[vertCount];
            int[] triangles = new int[triCount];
            // Every color starts white, so the fade switch only has to clear alpha.
            for (int i = 0; i < vertCount; ++i)
            {
                colors[i] = Color.white;
                normals[i] = -Vector3.forward;
            }
            switch(fade)
            {
                case 1:
                    for (int i = 0; i < lineVertCount; ++i)
                    {
                        // Setting .a on an array element changes the stored Color, because an
                        // array element of struct type is a variable and not a copy.
                        colors[i].a = 0;
                    }
                    break;
                case 2:
                    for (int i = lineVertCount; i < vertCount; ++i)
                    {
                        colors[i].a = 0;
                    }
                    break;
                default:
                    break;
            }
            int index = 0;
            float ringW = w;
            float ringH = h;
            // For an inner border the first ring uses radius + thickness, so its corners stay
            // concentric with the inner ring built later at radius.
            var ringRadius = bInner? radius + thickness : radius;
            
            var halfPI = (Mathf.PI * 0.5f);
            // steps must be at least 2; with 1 this divides by zero.
            float deltaAngle = halfPI / (steps - 1);
            // -π/2 is the same direction as CreateRectangle's 1.5π, so the top-left arc starts at
            // the left edge. Each later corner adds π/2.
            var startAngle = -halfPI;
            // Corner centres sit ringRadius in from both edges. The centre is changed between
            // corners one coordinate at a time, so the four blocks depend on their order.
            Vector2 center = new Vector2(ringRadius,-ringRadius);
            
            
            if ((corners & 1) == 1)
            {
                for (int i = 0; i < steps; ++i)
                {
                    var angle = startAngle + deltaAngle * i;
                    vertices[index] = new Vector3(Mathf.Sin(angle) * ringRadius + center.x,
                        Mathf.Cos(angle) * ringRadius + center.y);
                    index++;
                }
            }
            else
            {
                vertices[index] = new Vector3(0, 0);
                index++;
            }

            // Changing only x moves the centre to the top-right corner, keeping y from the
            // top-left.
            center.x = ringW - ringRadius;
            startAngle += halfPI;
            if ((corners & 2) == 2)
            {
                for (int i = 0; i < steps; ++i)
                {
                    var angle = startAngle + deltaAngle * i;
                    vertices[index] = new Vector3(Mathf.Sin(angle) * ringRadius + center.x,
                        Mathf.Cos(angle) * ringRadius + center.y);
                    index++;
                }
            }
            else
            {
                vertices[index] = new Vector3(ringW, 0);
                index++;
            }

            // Changing only y moves the centre to the bottom-right corner.
            center.y = -(ringH - ringRadius);
            startAngle += halfPI;
            if ((corners & 4) == 4)
            {
                for (int i = 0; i < steps; ++i)
                {
                    var angle = startAngle + deltaAngle * i;
                    vertices[index] = new Vector3(Mathf.Sin(angle) * ringRadius + center.x,
                        Mathf.Cos(angle) * ringRadius + center.y);
                    index++;
                }
            }
            else
            {
                vertices[index] = new Vector3(ringW, -ringH);
                index++;
            }

            // Changing x back moves the centre to the bottom-left corner.
            center.x = ringRadius;
            startAngle += halfPI;
            if ((corners & 8) == 8)
            {
                for (int i = 0; i < steps; ++i)
                {
                    var angle = startAngle + deltaAngle * i;
                    vertices[index] = new Vector3(Mathf.Sin(angle) * ringRadius + center.x,
                        Mathf.Cos(angle) * ringRadius + center.y);
                    index++;
                }
            }
            else
            {
                vertices[index] = new Vector3(0, -ringH);
                index++;

            }

            var ringOffset = 0f;
            // The second ring is offset by thickness: inward and smaller for bInner, outward and
            // larger otherwise. ringOffset moves its corner centres by the same amount.
            if(bInner)
            {
                ringRadius = radius;
                ringW = w - thickness * 2;
                ringH = h - thickness * 2;
                ringOffset = thickness;
            }
            else
            {
                ringRadius = radius + thickness;
                ringW = w + thickness * 2;
                ringH = h + thickness * 2;
                ringOffset = -thickness;
            }
            // Restarting the sweep makes ring two visit the corners in the same order as ring one,
            // which keeps vertex i of ring one paired with vertex N + i.
            startAngle = -halfPI;
            // Take radius 2 and thickness 1. With bInner, ring one's centre is at 3 and ring two's
            // at 2 + 1 = 3, so the arcs are concentric. Outward, ring one uses 2 and ring two uses
            // 3 - 1 = 2.
            center.x = ringRadius + ringOffset;
            center.y = -(ringRadius + ringOffset);
            if ((corners & 1) == 1)
            {
                for (int i = 0; i < steps; ++i)
                {
                    var angle = startAngle + deltaAngle * i;
                    vertices[index] = new Vector3(Mathf.Sin(angle) * ringRadius + center.x,
                        Mathf.Cos(angle) * ringRadius + center.y);
                    index++;
                }
            }
            else
            {
                // A sharp corner shifts diagonally by thickness t: to (t, -t) inward or (-t, t)
                // outward.
                vertices[index] = new Vector3(ringOffset, -ringOffset);
                index++;
            }
            
            // For bInner the right-side centre is (w - 2t) - radius + t = w - t - radius. Ring
            // one's right centre is w - (radius + t), the same value.
            center.x = ringW - ringRadius + ringOffset;
            startAngle += halfPI;
            if ((corners & 2) == 2)
            {
                for (int i = 0; i < steps; ++i)
                {
                    var angle = startAngle + deltaAngle * i;
                    vertices[index] = new Vector3(Mathf.Sin(angle) * ringRadius + center.x,
                        Mathf.Cos(angle) * ringRadius + center.y);
                    index++;
                }
            }
            else
            {
                vertices[index] = new Vector3(ringW + ringOffset,-ringOffset);
                index++;
            }
            center.y = -(ringH - ringRadius + ringOffset);
            startAngle += halfPI;
            if ((corners & 4) == 4)
            {
                for (int i = 0; i < steps; ++i)
                {
                    var angle = startAngle + deltaAngle * i;
                    vertices[index] = new Vector3(Mathf.Sin(angle) * ringRadius + center.x,
                        Mathf.Cos(angle) * ringRadius + center.y);
                    index++;
                }
            }
            else
            {
                vertices[index] = new Vector3(ringW + ringOffset,-(ringH + ringOffset));
                index++;
            }

            center.x = ringRadius + ringOffset;
            startAngle += halfPI;
            if ((corners & 8) == 8)
            {
                for (int i = 0; i < steps; ++i)
                {
                    var angle = startAngle + deltaAngle * i;
                    vertices[index] = new Vector3(Mathf.Sin(angle) * ringRadius + center.x,
                        Mathf.Cos(angle) * ringRadius + center.y);
                    index++;
                }
            }
            else
            {
                vertices[index] = new Vector3(ringOffset,-(ringH + ringOffset));
                index ++;
            }
            
            // refIndex walks ring two in step with i on ring one, starting at N.
            int refIndex = lineVertCount;
            int triangleIndex = 0;
            // Ring one is the outer edge when bInner is true and the inner edge otherwise. The two
            // branches therefore order each quad's corners differently so that every triangle
            // stays clockwise from -z.
            if(bInner)
            {
                // Each outline edge from i to i + 1 gets one quad: triangles (i, i+1, N+i) and
                // (i+1, N+i+1, N+i).
                for (int i = 0; i < lineVertCount-1; ++i)
                {
                    triangles[triangleIndex] = i;
                    triangleIndex++;
                    triangles[triangleIndex] = i + 1;
                    triangleIndex++;
                    triangles[triangleIndex] = refIndex;
                    triangleIndex++;
                    triangles[triangleIndex] = i + 1;
                    triangleIndex++;
                    triangles[triangleIndex] = refIndex +1;
                    triangleIndex++;
                    triangles[triangleIndex] = refIndex;
                    triangleIndex++;
                    refIndex++;
                }
                // The closing quad joins outline vertex N - 1 back to 0, with refIndex now at 2N -
                // 1 and N as ring two's first vertex. It fills the last six of the 6N indices.
                triangles[triangleIndex] = lineVertCount - 1;
                triangleIndex++;
                triangles[triangleIndex] = 0;
                triangleIndex++;
                triangles[triangleIndex] = refIndex;
                triangleIndex++;

                triangles[triangleIndex] = 0;
                triangleIndex++;
                triangles[triangleIndex] = lineVertCount;
                triangleIndex++;
                triangles[triangleIndex] = refIndex;
            }
            else
            {
                // These are the same quads with ring two as the outer edge: (N+i, N+i+1, i) and
                // (i+1, i, N+i+1).
                for (int i = 0; i < lineVertCount-1; ++i)
                {
                    triangles[triangleIndex] = refIndex;
                    triangleIndex++;
                    triangles[triangleIndex] = refIndex + 1;
                    triangleIndex++;
                    triangles[triangleIndex] = i;
                    triangleIndex++;
                    triangles[triangleIndex] = i + 1;
                    triangleIndex++;
                    triangles[triangleIndex] = i;
                    triangleIndex++;
                    triangles[triangleIndex] = refIndex +1;
                    triangleIndex++;
                    refIndex++;
                }
                // The closing quad of the outward band uses vertices N - 1, 0, N and 2N - 1.
                triangles[triangleIndex] = refIndex;
                triangleIndex++;
                triangles[triangleIndex] = lineVertCount;
                triangleIndex++;
                triangles[triangleIndex] = lineVertCount-1;
                triangleIndex++;

                triangles[triangleIndex] = 0;
                triangleIndex++;
                triangles[triangleIndex] = lineVertCount - 1;
                triangleIndex++;
                triangles[triangleIndex] = lineVertCount;
            }

            // UV goes 0/1 across the outline in pairs and v is 0 on the first ring and 1 on the
            // second. The pairing steps by 2, so with an odd lineVertCount the first loop spills
            // one entry into the second ring, which the second loop then overwrites.
            for (int i = 0; i < lineVertCount; i+=2)
            {
                uv[i].x = 0;
                uv[i].y = 0;
                uv[i + 1].x = 1;
                uv[i + 1].y = 0;
            }
            for (int i = lineVertCount; i < vertCount; i+=2)
            {
                uv[i].x = 0;
                uv[i].y = 1;
                // vertCount is 2N, so this break is reached only when N is odd: the loop then
                // starts on an odd index and its last i is 2N - 1.
                if (i + 1 >= vertCount)
                    break;
                uv[i + 1].x = 1;
                uv[i + 1].y = 1;
            }

            var mesh = refMesh;
            if (mesh == null)
                mesh = new Mesh();
            mesh.Clear();
            mesh.vertices = vertices;
            mesh.colors = colors;
            mesh.normals = normals;
            mesh.uv = uv;
            mesh.triangles = triangles;
            return mesh;
        }

        /// <summary>
        /// Builds barCount equal vertical bars of height h side by side across width w, with a gap
        /// of space between neighbours and none at the outer edges. Each bar is its own four-vertex
        /// quad.
        /// </summary>
        public static Mesh CreateBarGraph(float w, float h,int barCount,float space, Mesh refMesh = null)
        {
            int vertCount = barCount * 4;
            int triCount = barCount * 2 * 3;
            Vector3[] vertices = new Vector3[vertCount];
            Vector3[] normals = new Vector3[vertCount];
            Vector2[] uv = new Vector2[vertCount];
            Color[] colors = new Color[vertCount];
            int[] triangles = new int[triCount];
            // Slot width is (w + space) / barCount and bar width is the slot minus space, so the
            // last bar ends exactly at w. For w 100, 4 bars and space 4, slots are 26 wide and
            // bars 22 wide, at x = 0, 26, 52 and 78, with the last ending at 100. barCount 0
            // divides by zero here, but then no loop runs and the arrays are empty.
            float totalWidth = w / barCount + space / barCount ;
            float lineWidth = totalWidth - space;
            int index = 0;
            for (int i = 0; i < vertCount; i += 4)
            {
                normals[i] = normals[i + 1] = normals[i + 2] = normals[i + 3] = -Vector3.forward;
                colors[i] = colors[i + 1] = colors[i + 2] = colors[i + 3] = Color.white;
                float currentX = totalWidth * index;
                // In each bar, i is top-left, i+1 top-right, i+2 bottom-left and i+3 bottom-right.
                vertices[i] = new Vector3(currentX, 0);
                vertices[i + 2] = new Vector3(currentX, -h);
                currentX += lineWidth;
                vertices[i + 1] = new Vector3(currentX, 0);
                vertices[i + 3] = new Vector3(currentX, -h);
                // u runs from 0 to 1 across the whole graph. v is y / h, which is 0 on the top row
                // and -1 on the bottom row.
                uv[i] = new Vector2(vertices[i].x / w,
                        vertices[i].y / h);
                uv[i + 1] = new Vector2(vertices[i + 1].x / w,
                    vertices[i + 1].y / h);
                uv[i + 2] = new Vector2(vertices[i + 2].x / w,
                    vertices[i + 2].y / h);
                uv[i + 3] = new Vector2(vertices[i + 3].x / w,
                    vertices[i + 3].y / h);
                index++;
            }
            index = 0;
            for (int i = 0; i < triCount; i += 6)
            {
                // (i, i+1, i+2) and (i+2, i+1, i+3) are both clockwise from -z.
                triangles[i] = index;
                triangles[i + 1] = index + 1;
                triangles[i + 2] = index + 2;
                triangles[i + 3] = index + 2;
                triangles[i + 4] = index + 1;
                triangles[i + 5] = index + 3;
                index += 4;
            }

            // When a reused mesh holds exactly as many colors as the new vertex count, its colors
            // are kept, so colors set on it earlier survive a rebuild with the same barCount. They
            // are read before Clear, which would empty them.
            var mesh = refMesh;
            if (mesh == null)
                mesh = new Mesh();
            else if (mesh.colors.Length == colors.Length)
            {
                colors = mesh.colors;
            }
            mesh.Clear();
            mesh.vertices = vertices;
            mesh.normals = normals;
            mesh.uv = uv;
            mesh.colors = colors;
            mesh.triangles =triangles;
            return mesh;
        }

        /// <summary>
        /// Builds horizontal stacked bars: each bar grows along +x from x = 0 with one colored quad
        /// per step, and bars stack downward in y. Heights and colors are flat arrays holding every
        /// bar's steps back to back, read at iglobalcolor + istep. For steps_for_each_bar {2, 3},
        /// bar 0 reads entries 0 and 1 and bar 1 reads 2, 3 and 4, so both arrays need at least the
        /// sum of all steps.
        /// </summary>
        public static Mesh CreateChartColumn(int countBars, float[] space_between_each_bar, float[] width_for_each_bar, int[] steps_for_each_bar, float[] height_for_each_step_for_each_bar, Color[] color_for_each_step_for_each_bar, bool matchHeight = false, Mesh refMesh = null)
        {
            Mesh resultMesh = refMesh;
            if (resultMesh == null)
                resultMesh = new Mesh();
            else
                resultMesh.Clear();

            // This is the total number of quads across all bars, and it sizes every array below.
            int count_steps = 0;
            for (int i = 0; i < countBars; i++)
                count_steps += steps_for_each_bar[i];

            Vector3[] vertices;
            Vector2[] uv;
            Vector3[] normals;
            Color[] colors;
            int[] triangles;

            vertices = new Vector3[4 * count_steps];
            uv = new Vector2[4 * count_steps];
            normals = new Vector3[4 * count_steps];
            colors = new Color[4 * count_steps];
            triangles = new int[6 * count_steps];

            // Primeiro, percorremos as vertices
            int ivertex = 0;
            int itri = 0;
            int iglobalcolor = 0;

            float ypos = 0;
            // sentido records the direction of the current bar's latest step (true when the height
            // is >= 0), and last_sentido records the direction of the previous bar's last step.
            // Both are used by matchHeight.
            bool sentido = true;
            bool last_sentido = true;


            for (int ibar = 0; ibar < countBars; ibar++)
            {
                float xpos = 0;
                // Bars extend downward, so the thickness added to ypos is the negated width.
                float localThickness = -width_for_each_bar[ibar];
                for (int istep = 0; istep < steps_for_each_bar[ibar]; istep++)
                {
                    // Quad layout: ivertex is (left, top), +1 is (left, bottom), +2 is (right,
                    // top), +3 is (right, bottom). (0,2,1) and (3,1,2) are clockwise from -z.
                    triangles[itri] = ivertex;
                    itri++;
                    triangles[itri] = ivertex + 2;
                    itri++;
                    triangles[itri] = ivertex + 1;
                    itri++;

                    triangles[itri] = ivertex + 3;
                    itri++;
                    triangles[itri] = ivertex + 1;
                    itri++;
                    triangles[itri] = ivertex + 2;
                    itri++;

                    normals[ivertex] = normals[ivertex + 1] = normals[ivertex + 2] = normals[ivertex + 3] = -Vector3.forward;
                    colors[ivertex] = colors[ivertex + 1] = colors[ivertex + 2] = colors[ivertex + 3] = color_for_each_step_for_each_bar[iglobalcolor + istep];

                    float currentHeight = height_for_each_step_for_each_bar[iglobalcolor + istep];
                    if (currentHeight >= 0) // crescente
                    {
                        sentido = true;
                        vertices[ivertex].x = xpos;
                        vertices[ivertex].y = ypos;
                        vertices[ivertex].z = 0;
                        vertices[ivertex + 1].x = xpos;
                        vertices[ivertex + 1].y = ypos + localThickness;
                        vertices[ivertex + 1].z = 0;

                        // The segment runs from the old xpos to the new one, so consecutive steps
                        // touch end to end.
                        xpos += currentHeight;

                        vertices[ivertex + 2].x = xpos;
                        vertices[ivertex + 2].y = ypos;
                        vertices[ivertex + 2].z = 0;
                        vertices[ivertex + 3].x = xpos;
                        vertices[ivertex + 3].y = ypos + localThickness;
                        vertices[ivertex + 3].z = 0;
                    }
                    else // descendo
                    {
                        sentido = false;
                        // A negative height moves xpos left first, and the quad then spans from
                        // the new xpos to the old one. This keeps the vertices in left-to-right
                        // order and so keeps the winding. From xpos 3 with height -2, xpos becomes
                        // 1 and the quad covers x 1 to 3.
                        xpos += currentHeight;

                        vertices[ivertex].x = xpos;
                        vertices[ivertex].y = ypos;
                        vertices[ivertex].z = 0;
                        vertices[ivertex + 1].x = xpos;
                        vertices[ivertex + 1].y = ypos + localThickness;
                        vertices[ivertex + 1].z = 0;

                        vertices[ivertex + 2].x = xpos - currentHeight;
                        vertices[ivertex + 2].y = ypos;
                        vertices[ivertex + 2].z = 0;
                        vertices[ivertex + 3].x = xpos - currentHeight;
                        vertices[ivertex + 3].y = ypos + localThickness;
                        vertices[ivertex + 3].z = 0;
                    }

                    ivertex += 4;
                }

                // translação do próximo painel
                ypos -= (space_between_each_bar[ibar] + width_for_each_bar[ibar]);
                // Together with the ypos shift above: for widths {10, 10} and spaces {5, 5}, bar 0
                // spans y 0 to -10 and bar 1 spans y -15 to -25. iglobalcolor then points at the
                // next bar's first entry.
                iglobalcolor += steps_for_each_bar[ibar];

                // indexB is the quad written last. indexA is the quad before it, which is the
                // previous bar's last quad when this bar has a single step.
                if (matchHeight)
                {
                    if (ibar > 0)
                    {
                        int indexA = ivertex - 4 - 4;
                        int indexB = ivertex - 4;

                        // Copies one bottom-row x from indexB into indexA. The vertex chosen
                        // follows last_sentido: +3 (bottom-right) after a positive step and +1
                        // (bottom-left) after a negative one, in all four combinations. Only the
                        // bottom row moves, so indexA's top edge keeps its length.
                        if (last_sentido == sentido)
                        {
                            if (!sentido)
                                vertices[indexA + 1].x = vertices[indexB + 1].x;
                            else
                                vertices[indexA + 3].x = vertices[indexB + 3].x;
                        }
                        else
                        {
                            if (!sentido)
                                vertices[indexA + 3].x = vertices[indexB + 3].x;
                            else
                                vertices[indexA + 1].x = vertices[indexB + 1].x;
                        }
                    }
                }

                last_sentido = sentido;
            }

            resultMesh.vertices = vertices;
            resultMesh.normals = normals;
            resultMesh.colors = colors;
            resultMesh.triangles = triangles;

            // como uv pode ser derivado dos vertices (posições) então ele é calculado no final
            Vector3 bound = resultMesh.bounds.size;

            // bounds is read from the mesh, which Unity recalculates when triangles are assigned,
            // so this step has to follow that assignment. u = -y / height and v = x / width,
            // measured from the origin where bar 0 starts. For bounds 8 by 25, the vertex (4, -15)
            // gets uv (0.6, 0.5).
            for (int i = 0; i < vertices.Length; i++)
            {
                uv[i] = new Vector2(-(vertices[i].y / bound.y), vertices[i].x / bound.x);
                // Negative heights can put vertices left of x = 0, and their v is made positive.
                // If every height is 0, the bounds width is 0 and v becomes 0/0.
                if (uv[i].y < 0)
                    uv[i].y *= -1;
            }

            resultMesh.uv = uv;
            return resultMesh;
        }

        // para poder mudar a largura da coluna
        // não funcionou o matchheight
        public static Mesh CreateChartColumn2(int countBars, float[] bars_position, float[] width_for_each_bar, int[] steps_for_each_bar, float[] height_for_each_step_for_each_bar, Color[] color_for_each_step_for_each_bar, Vector3 canvasSize, Mesh refMesh = null)
        {
            // Builds the same step quads as CreateChartColumn, but each bar is placed at y =
            // -bars_position[ibar] instead of being stacked by spacing. Every coordinate, bar
            // width included, is multiplied by canvasSize. For position 0.3, width 0.1 and
            // canvasSize (200, 100), the bar covers y -30 to -40, and a step height of 0.5 reaches
            // x 100.
            Mesh resultMesh = refMesh;
            if (resultMesh == null)
                resultMesh = new Mesh();
            else
                resultMesh.Clear();

            int count_steps = 0;
            for (int i = 0; i < countBars; i++)
                count_steps += steps_for_each_bar[i];

            Vector3[] vertices;
            Vector2[] uv;
            Vector3[] normals;
            Color[] colors;
            int[] triangles;

            vertices = new Vector3[4 * count_steps];
            uv = new Vector2[4 * count_steps];
            normals = new Vector3[4 * count_steps];
            colors = new Color[4 * count_steps];
            triangles = new int[6 * count_steps];

            // Primeiro, percorremos as vertices
            int ivertex = 0;
            int itri = 0;
            int iglobalcolor = 0;

            float ypos = 0;
            bool sentido = true;

            for (int ibar = 0; ibar < countBars; ibar++)
            {
                float xpos = 0;
                float localThickness = -width_for_each_bar[ibar];
                for (int istep = 0; istep < steps_for_each_bar[ibar]; istep++)
                {
                    triangles[itri] = ivertex;
                    itri++;
                    triangles[itri] = ivertex + 2;
                    itri++;
                    triangles[itri] = ivertex + 1;
                    itri++;

                    triangles[itri] = ivertex + 3;
                    itri++;
                    triangles[itri] = ivertex + 1;
                    itri++;
                    triangles[itri] = ivertex + 2;
                    itri++;

                    normals[ivertex] = normals[ivertex + 1] = normals[ivertex + 2] = normals[ivertex + 3] = -Vector3.forward;
                    colors[ivertex] = colors[ivertex + 1] = colors[ivertex + 2] = colors[ivertex + 3] = color_for_each_step_for_each_bar[iglobalcolor + istep];

                    float currentHeight = height_for_each_step_for_each_bar[iglobalcolor + istep];
                    // ypos is set from the bar's own position, so nothing carries over from
                    // earlier bars.
                    ypos = -bars_position[ibar];
                    if (currentHeight >= 0) // crescente
                    {
                        sentido = true;
                        // xpos and ypos stay unscaled and are scaled only when written, so step
                        // heights add up before scaling.
                        vertices[ivertex].x = xpos * canvasSize.x;
                        vertices[ivertex].y = ypos * canvasSize.y;
                        vertices[ivertex].z = 0;
                        vertices[ivertex + 1].x = xpos * canvasSize.x;
                        vertices[ivertex + 1].y = (ypos + localThickness) * canvasSize.y;
                        vertices[ivertex + 1].z = 0;

                        xpos += currentHeight;

                        vertices[ivertex + 2].x = xpos * canvasSize.x;
                        vertices[ivertex + 2].y = ypos * canvasSize.y;
                        vertices[ivertex + 2].z = 0;
                        vertices[ivertex + 3].x = xpos * canvasSize.x;
                        vertices[ivertex + 3].y = (ypos + localThickness) * canvasSize.y;
                        vertices[ivertex + 3].z = 0;
                    }
                    else // descendo
                    {
                        sentido = false;
                        xpos += currentHeight;

                        vertices[ivertex].x = xpos * canvasSize.x;
                        vertices[ivertex].y = ypos * canvasSize.y;
                        vertices[ivertex].z = 0;
                        vertices[ivertex + 1].x = xpos * canvasSize.x;
                        vertices[ivertex + 1].y = (ypos + localThickness) * canvasSize.y;
                        vertices[ivertex + 1].z = 0;

                        vertices[ivertex + 2].x = (xpos - currentHeight) * canvasSize.x;
                        vertices[ivertex + 2].y = ypos * canvasSize.y;
                        vertices[ivertex + 2].z = 0;
                        vertices[ivertex + 3].x = (xpos - currentHeight) * canvasSize.x;
                        vertices[ivertex + 3].y = (ypos + localThickness) * canvasSize.y;
                        vertices[ivertex + 3].z = 0;
                    }

                    ivertex += 4;
                }

                iglobalcolor += steps_for_each_bar[ibar];
            }

            resultMesh.vertices = vertices;
            resultMesh.normals = normals;
            resultMesh.colors = colors;
            resultMesh.triangles = triangles;

            // como uv pode ser derivado dos vertices (posições) então ele é calculado no final
            Vector3 bound = resultMesh.bounds.size;

            // Uses the same UV derivation as CreateChartColumn, over the scaled bounds size.
            for (int i = 0; i < vertices.Length; i++)
            {
                uv[i] = new Vector2(-(vertices[i].y / bound.y), vertices[i].x / bound.x);
                if (uv[i].y < 0)
                    uv[i].y *= -1;
            }

            resultMesh.uv = uv;
            return resultMesh;
        }

        /// <summary>
        /// Fills the area between a polyline and the baseline x = 0 with swapped axes. A point's x
        /// is its position down the chart (output y = -x * canvasSize.y), and its y is the value
        /// across it (output x = y * canvasSize.x). Each segment gets six unshared vertices and two
        /// triangles, so vertex i is also index i in the triangle list.
        /// </summary>
        public static Mesh CreateChartAreaLine(Vector3[] points, Color color, Vector3 canvasSize, Mesh refMesh = null)
        {
            Mesh mesh = refMesh;
            if (mesh == null) mesh = new Mesh();
            else mesh.Clear();
            // Fewer than two points leave the mesh cleared and empty.
            if (points.Length < 2) return mesh;

            // Five points give 4 segments, 24 indices and 24 vertices.
            int[] triangles = new int[(points.Length - 1) * 6];
            Vector3[] vertices = new Vector3[triangles.Length];
            Vector2[] uv = new Vector2[vertices.Length];
            Vector3[] normals = new Vector3[vertices.Length];
            Color[] colors = new Color[vertices.Length];

            int iterationCount = points.Length - 1;// -1 (acontece q a última coordenada do ponto não é necessária... )

            float ipoint_y;
            float ipoint_x;
            float jpoint_y;
            float jpoint_x;

            for (int i = 0; i < iterationCount; i++)
            {
                int index = i * 6;

                ipoint_y = points[i].y;
                jpoint_y = points[i + 1].y;
                ipoint_x = points[i].x;
                jpoint_x = points[i + 1].x;

                // A value of exactly 0 counts as positive.
                bool isipositive = ipoint_y >= 0 ? true : false;
                bool isjpositive = jpoint_y >= 0 ? true : false;

                // duas linhas são positivas
                if (isipositive && isjpositive)
                {
                    // a is the baseline at point i, b is point i, and c is the baseline at point
                    // j. The second triangle is b, point j, c. On the positive side these orders
                    // are clockwise from -z when j lies below i.
                    vertices[index] = new Vector3(0, -ipoint_x * canvasSize.y, 0);
                    vertices[index + 1] = new Vector3(ipoint_y * canvasSize.x, -ipoint_x * canvasSize.y, 0);
                    vertices[index + 2] = new Vector3(0, -jpoint_x * canvasSize.y, 0);

                    vertices[index + 3] = new Vector3(ipoint_y * canvasSize.x, -ipoint_x * canvasSize.y, 0);//b
                    vertices[index + 4] = new Vector3(jpoint_y * canvasSize.x, -jpoint_x * canvasSize.y, 0);
                    vertices[index + 5] = new Vector3(0, -jpoint_x * canvasSize.y, 0);//c

                    triangles[index] = index;
                    triangles[index + 1] = index + 1;
                    triangles[index + 2] = index + 2;
                    triangles[index + 3] = index + 3;
                    triangles[index + 4] = index + 4;
                    triangles[index + 5] = index + 5;
                }

                // duas linhas são negativas
                else if (!isipositive && !isjpositive)
                {
                    // The six positions are the same, but b and point j lie left of the baseline,
                    // which mirrors the winding. Listing each triangle in reverse restores
                    // clockwise order.
                    vertices[index] = new Vector3(0, -ipoint_x * canvasSize.y, 0);// a
                    vertices[index + 1] = new Vector3(ipoint_y * canvasSize.x, -ipoint_x * canvasSize.y, 0);//b
                    vertices[index + 2] = new Vector3(0, -jpoint_x * canvasSize.y, 0);//c

                    vertices[index + 3] = new Vector3(ipoint_y * canvasSize.x, -ipoint_x * canvasSize.y, 0);//b
                    vertices[index + 4] = new Vector3(jpoint_y * canvasSize.x, -jpoint_x * canvasSize.y, 0);
                    vertices[index + 5] = new Vector3(0, -jpoint_x * canvasSize.y, 0);//c

                    triangles[index] = index + 2; // c
                    triangles[index + 1] = index + 1;//b
                    triangles[index + 2] = index;//a

                    triangles[index + 3] = index + 5;//c
                    triangles[index + 4] = index + 4;
                    triangles[index + 5] = index + 3;//b
                }

                // uma positiva e uma negativa
                else
                {
                    // The crossing is placed at the midpoint of the two positions regardless of
                    // the values; values 3 and -1 still meet the baseline halfway. The segment
                    // becomes one triangle on each side: point i with the baseline, and point j
                    // with the baseline.
                    float half = Mathf.Lerp(ipoint_x, jpoint_x, 0.5f);
                    // A triangle is reversed when it lies on the negative side. Here point i is
                    // positive, so only the second triangle (c, point j, midpoint) is listed
                    // backwards.
                    if (isipositive)
                    {
                        // ipoint positiva
                        vertices[index] = new Vector3(0, -ipoint_x * canvasSize.y, 0);
                        vertices[index + 1] = new Vector3(ipoint_y * canvasSize.x, -ipoint_x * canvasSize.y, 0);
                        vertices[index + 2] = new Vector3(0, -half * canvasSize.y, 0);

                        vertices[index + 3] = new Vector3(0, -half * canvasSize.y, 0);
                        vertices[index + 4] = new Vector3(jpoint_y * canvasSize.x, -jpoint_x * canvasSize.y, 0);
                        vertices[index + 5] = new Vector3(0, -jpoint_x * canvasSize.y, 0);

                        triangles[index] = index;
                        triangles[index + 1] = index + 1;
                        triangles[index + 2] = index + 2;

                        triangles[index + 3] = index + 5;
                        triangles[index + 4] = index + 4;
                        triangles[index + 5] = index + 3;
                    }
                    else
                    {
                        // jpoint é a positiva
                        vertices[index] = new Vector3(0, -ipoint_x * canvasSize.y, 0);
                        vertices[index + 1] = new Vector3(ipoint_y * canvasSize.x, -ipoint_x * canvasSize.y, 0);
                        vertices[index + 2] = new Vector3(0, -half * canvasSize.y, 0);

                        vertices[index + 3] = new Vector3(0, -half * canvasSize.y, 0);
                        vertices[index + 4] = new Vector3(jpoint_y * canvasSize.x, -jpoint_x * canvasSize.y, 0);
                        vertices[index + 5] = new Vector3(0, -jpoint_x * canvasSize.y, 0);

                        // In the mirror case the first triangle, on the negative side, is reversed
                        // and the second is kept.
                        triangles[index] = index + 2;
                        triangles[index + 1] = index + 1;
                        triangles[index + 2] = index;

                        triangles[index + 3] = index + 3;
                        triangles[index + 4] = index + 4;
                        triangles[index + 5] = index + 5;
                    }
                }
            }

            // Assigning triangles makes Unity recompute bounds, which the UV loop below reads.
            mesh.vertices = vertices;
            mesh.triangles = triangles;

            Vector3 bounds = mesh.bounds.size;

            for (int i = 0; i < vertices.Length; i++)
            {
                normals[i] = -Vector3.forward;
                colors[i] = color;
                // Uses the same UV scheme as the column charts: u comes from -y and v from |x|
                // over the bounds size.
                uv[i] = new Vector2(-(vertices[i].y / bounds.y), vertices[i].x / bounds.x);

                if (uv[i].y < 0)
                    uv[i].y *= -1;
            }

            mesh.normals = normals;
            mesh.colors = colors;
            mesh.uv = uv;

            return mesh;
        }

        /// <summary>
        /// Builds a connected polyline as a Lines-topology mesh, where the index pairs (0,1),
        /// (1,2)... give points.Length - 1 segments. Points get the same axis swap as the area
        /// chart, and z is scaled by canvasSize.z. colors is assigned as given, so it needs one
        /// entry per point.
        /// </summary>
        public static Mesh CreateChartLine(Vector3[] points, Color[] colors, Vector3 canvasSize, Mesh refMesh = null)
        {
            Mesh mesh = refMesh;
            if (mesh == null) mesh = new Mesh();
            else mesh.Clear();
            if (points.Length < 2) return mesh;

            // Four points give 3 segments with indices 0,1,1,2,2,3.
            int[] indices = new int[(points.Length - 1) * 2];
            Vector3[] vertices = new Vector3[points.Length];

            int linecount = 0;
            for (int i = 0; i < indices.Length; i += 2)
            {
                // linecount is the first point of each segment.
                indices[i] = linecount;
                indices[i + 1] = linecount + 1;
                linecount++;
            }

            for (int i = 0; i < vertices.Length; i++)
            {
                vertices[i].x = points[i].y * canvasSize.x;
                vertices[i].y = -points[i].x * canvasSize.y;
                vertices[i].z = points[i].z * canvasSize.z;
            }


            // Vertices are set before SetIndices, which checks indices against them.
            mesh.vertices = vertices;
            mesh.colors = colors;
            mesh.SetIndices(indices, MeshTopology.Lines, 0);
            mesh.RecalculateBounds();
            return mesh;
        }

        /// <summary>
        /// Also uses Lines topology, but the indices are simply 0..n-1, so Unity reads them in
        /// pairs as separate segments (0,1), (2,3) and so on. The points are not chained together,
        /// and an even point count is needed for complete pairs.
        /// </summary>
        public static Mesh CreateChartMixedLine(Vector3[] points, Color[] colors, Vector3 canvasSize, Mesh refMesh = null)
        {
            Mesh mesh = refMesh;
            if (mesh == null) mesh = new Mesh();
            else mesh.Clear();
            if (points.Length < 2) return mesh;

            int[] indices = new int[points.Length];
            Vector3[] vertices = new Vector3[points.Length];

            for (int i = 0; i < indices.Length; i++)
            {
                indices[i] = i;
            }

            // Como os pontos recebemos aqui são trocados
            for (int i = 0; i < vertices.Length; i++)
            {
                vertices[i].x = points[i].y * canvasSize.x;
                vertices[i].y = -points[i].x * canvasSize.y;
                vertices[i].z = points[i].z * canvasSize.z;
            }

            mesh.vertices = vertices;
            mesh.colors = colors;
            mesh.SetIndices(indices, MeshTopology.Lines, 0);
            mesh.RecalculateBounds();
            return mesh;
        }


        /// <summary>
        /// Builds a sphere by subdividing each octahedron face into resolution² triangles, pushing
        /// every vertex onto the unit sphere, and then scaling by radius. The helpers run in a
        /// fixed order: octahedron_create fills positions and indices, octahedron_normalize
        /// projects them and copies the normals, the UV and tangent passes then rely on unit
        /// vectors, and scaling comes last.
        /// </summary>
        public static Mesh CreateOctahedron(int subdivisions, float radius, Mesh refMesh = null)
        {
            Mesh mesh = refMesh;
            if (mesh == null) mesh = new Mesh();
            else mesh.Clear();

            // subdivisions is clamped to 0..6, and the change is only reported on the console.
            if (subdivisions < 0)
            {
                subdivisions = 0;
                Console.WriteLine("Octahedron Sphere subdivisions increased to minimum, which is 0.");
            }
            else if (subdivisions > 6)
            {
                subdivisions = 6;
                Console.WriteLine("Octahedron Sphere subdivisions decreased to maximum, which is 6.");
            }

            // resolution is 2^subdivisions, giving 1, 2, 4 and so on up to 64 divisions along each
            // face edge.
            int resolution = 1 << subdivisions;

            // The vertex count is 4r² + 2r + 7 for resolution r: 13 for r = 1, 27 for r = 2, and
            // 16519 for r = 64, which fits in 16-bit indices. The count includes four copies of
            // each pole and a repeated seam vertex on every ring.
            Vector3[] vertices = new Vector3[(resolution + 1) * (resolution + 1) * 4 - (resolution * 2 - 1) * 3];
            // There are 8 · 4^subdivisions triangles of three indices each: 24 indices at
            // subdivisions 0 and 96 at 1.
            int[] triangles = new int[(1 << (subdivisions * 2 + 3)) * 3];

            octahedron_create(vertices, triangles, resolution);
            Vector3[] normals = new Vector3[vertices.Length];
            octahedron_normalize(vertices, normals);
            Vector2[] uv = new Vector2[vertices.Length];
            octahedron_create_uv(vertices, uv);
            Vector4[] tagents = new Vector4[vertices.Length];
            octahedron_create_tangents(vertices, tagents);

            // The multiply is skipped for unit radius. Normals were copied before this point, so
            // they stay unit length.
            if (radius != 1f)
            {
                for (int i = 0; i < vertices.Length; i++)
                    vertices[i] *= radius;
            }

            mesh.vertices = vertices;
            mesh.normals = normals;
            mesh.uv = uv;
            mesh.tangents = tagents;
            mesh.triangles = triangles;

            return mesh;
        }

        /// <summary>
        /// Builds the sphere as horizontal rings from the bottom pole up. Ring f (f =
        /// 1..resolution, then resolution-1 down to 1 above the equator) starts with a point toward
        /// +z, followed by four lines of f points, one per quadrant, ending back at +z. Each ring
        /// therefore has 4f + 1 vertices, with its first and last at the same position. Each strip
        /// helper returns the next free triangle index.
        /// </summary>
        private static void octahedron_create(Vector3[] vertices, int[] triangles, int resolution)
        {
            // v is the next free vertex, t the next free index, and vBottom the first vertex of
            // the ring below. The loop right after writes four copies of the bottom pole, one per
            // quadrant, so each copy can carry its own UV and tangent.
            int v = 0, vBottom = 0, t = 0;

            // 1. four faces: 0 XZ lower left, 1 XZ lower right, 2 XZ upper right, 3 XZ upper left
            for (int i = 0; i < 4; i++)
                vertices[v++] = Vector3.down;

            // These are the quadrant end directions in walking order: from +z to left, then back,
            // right, and +z again.
            Vector3[] directions = new Vector3[] { Vector3.left, Vector3.back, Vector3.right, Vector3.forward };

            for (int f = 1; f <= resolution; f++)
            {
                // vPos is how far up the face the ring lies. On the lower half, points are
                // interpolated from the bottom pole toward the equator directions, and
                // normalization later rounds them onto the sphere.
                float vPos = (float)f / resolution;
                Vector3 bottomPoint = vertices[v++] = Vector3.Lerp(Vector3.down, Vector3.forward, vPos);

                for (int i = 0; i < 4; i++)
                {
                    Vector3 bottomPoint2 = bottomPoint;
                    bottomPoint = Vector3.Lerp(Vector3.down, directions[i], vPos);

                    // vTop is v, where this line's vertices will go, and vTop - 1 is the vertex
                    // just before it: the ring's first point, or the end of the previous
                    // quadrant's line. Only indices are written here, so the strip can come before
                    // the vertex line.
                    t = octahedron_create_lower_strip(f, v, vBottom, t, triangles);
                    v = octahedron_create_vertex_line(bottomPoint2, bottomPoint, f, v, vertices);
                    // The previous ring has f - 1 points per quadrant. Below ring 1 it is instead
                    // the four pole copies, one each.
                    vBottom += f > 1 ? (f - 1) : 1;
                }

                // Ring f holds 4f + 1 vertices ending at v - 1, so this is its first index and the
                // base for the next ring.
                vBottom = v - 1 - f * 4;
            }

            // In the upper half, rings shrink from resolution - 1 points per quadrant back to 1,
            // interpolated from the top pole.
            for (int f = resolution - 1; f >= 1; f--)
            {
                float vPos = (float)f / resolution;
                Vector3 topPoint = vertices[v++] = Vector3.Lerp(Vector3.up, Vector3.forward, vPos);

                for (int i = 0; i < 4; i++)
                {
                    Vector3 topPoint3 = topPoint;
                    topPoint = Vector3.Lerp(Vector3.up, directions[i], vPos);

                    t = octahedron_create_upper_strip(f, v, vBottom, t, triangles);
                    v = octahedron_create_vertex_line(topPoint3, topPoint, f, v, vertices);
                    // The ring below now has f + 1 points per quadrant.
                    vBottom += f + 1;
                }

                vBottom = v - 1 - f * 4;
            }

            // Closes the top with one triangle per quadrant, from the last ring to four copies of
            // the top pole. For resolution 1 these are (4, 9, 5), (5, 10, 6), (6, 11, 7) and (7,
            // 12, 8).
            for (int i = 0; i < 4; i++)
            {
                triangles[t++] = vBottom;
                triangles[t++] = v;
                triangles[t++] = ++vBottom;
                vertices[v++] = Vector3.up;
            }
        }

        /// <summary>
        /// Writes steps points from just after from up to and including to. from itself is not
        /// written because it is already the previous vertex. Returns the next free index.
        /// </summary>
        private static int octahedron_create_vertex_line(Vector3 from, Vector3 to, int steps, int v, Vector3[] vertices)
        {
            for (int i = 1; i <= steps; i++)
                vertices[v++] = Vector3.Lerp(from, to, (float)i / steps);
            return v;
        }

        /// <summary>
        /// Fills one quadrant between a ring with steps - 1 points (starting at vBottom) and the
        /// ring above with steps points (starting at vTop). It writes steps - 1 quads of two
        /// triangles plus one closing triangle, 2·steps - 1 triangles in all. Summed over four
        /// quadrants and rings 1..r this gives 4r², and for steps 1 only the closing triangle is
        /// written.
        /// </summary>
        private static int octahedron_create_lower_strip(int steps, int vTop, int vBottom, int t, int[] triangles)
        {
            for (int i = 1; i < steps; i++)
            {
                triangles[t++] = vBottom;
                triangles[t++] = vTop - 1;
                triangles[t++] = vTop;
                triangles[t++] = vBottom++;
                triangles[t++] = vTop++;
                triangles[t++] = vBottom;
            }

            triangles[t++] = vBottom;
            triangles[t++] = vTop - 1;
            triangles[t++] = vTop;
            return t;
        }

        /// <summary>
        /// Fills one quadrant between a ring with steps + 1 points and the ring above with steps
        /// points. It writes one opening triangle and then steps pairs, 2·steps + 1 triangles. With
        /// the four cap triangles, the upper half also totals 4r².
        /// </summary>
        private static int octahedron_create_upper_strip(int steps, int vTop, int vBottom, int t, int[] triangles)
        {
            triangles[t++] = vBottom;
            triangles[t++] = vTop - 1;
            // The pre-increment advances vBottom before storing it, so the opening triangle uses
            // two consecutive vertices of the lower ring.
            triangles[t++] = ++vBottom;

            for (int i = 1; i <= steps; i++)
            {
                triangles[t++] = vTop - 1;
                triangles[t++] = vTop;
                triangles[t++] = vBottom;
                triangles[t++] = vBottom;
                triangles[t++] = vTop++;
                triangles[t++] = ++vBottom;
            }
            return t;
        }

        /// <summary>
        /// Projects each octahedron point onto the unit sphere and reuses the same unit vector as
        /// its normal, which is exact for a sphere centred at the origin.
        /// </summary>
        private static void octahedron_normalize(Vector3[] vertices, Vector3[] normals)
        {
            for (int i = 0; i < vertices.Length; i++)
                normals[i] = vertices[i] = vertices[i].normalized;
        }

        /// <summary>
        /// Spherical UV. u comes from longitude: 0 at +z, 0.25 at left, 0.5 at back and 0.75 at
        /// right. v comes from latitude: 0 at the bottom pole and 1 at the top.
        /// </summary>
        private static void octahedron_create_uv(Vector3[] vertices, Vector2[] uv)
        {
            // prevX starts at 1, so the first vertex, whose x is 0, never matches.
            float prevX = 1f;
            for (int i = 0; i < vertices.Length; i++)
            {
                Vector3 v = vertices[i];
                // When a vertex has the same x as the one before, a ring start is following a ring
                // end, both on the +z seam at x = 0. The earlier vertex then takes u = 1 instead
                // of 0, so the last quadrant interpolates toward 1 rather than wrapping back to 0.
                // Consecutive pole copies also match here, but their u is overwritten below.
                if (v.x == prevX)
                    uv[i - 1].x = 1f;
                prevX = v.x;

                Vector2 vertexUV;
                // Atan2(x, z) divided by -2π, then wrapped into [0, 1).
                vertexUV.x = (Mathf.Atan2(v.x, v.z) / (-2f * Mathf.PI));
                if (vertexUV.x < 0f)
                    vertexUV.x += 1f;
                // Asin needs y in [-1, 1], which holds because the vertices are already
                // normalized.
                vertexUV.y = ((Mathf.Asin(v.y) / Mathf.PI) + 0.5f);
                uv[i] = vertexUV;
            }

            // At a pole, Atan2(0, 0) carries no direction, so each pole copy gets the u of its
            // quadrant's middle: 0.125 between +z (0) and left (0.25), then 0.375, 0.625 and
            // 0.875. The first four vertices are the bottom copies and the last four are the top
            // copies.
            uv[vertices.Length - 4].x = uv[0].x = 0.125f;
            uv[vertices.Length - 3].x = uv[1].x = 0.375f;
            uv[vertices.Length - 2].x = uv[2].x = 0.625f;
            uv[vertices.Length - 1].x = uv[3].x = 0.875f;
        }

        /// <summary>
        /// The tangent runs along each ring: the vertex's XZ direction turned a quarter turn about
        /// y, (-z, 0, x), with w = -1. At +z this gives (-1, 0, 0).
        /// </summary>
        private static void octahedron_create_tangents(Vector3[] vertices, Vector4[] tangents)
        {
            int i;

            for (i = 0; i < vertices.Length; i++)
            {
                Vector3 v = vertices[i];
                // Dropping y and normalizing again keeps the tangent horizontal and unit length at
                // every latitude.
                v.y = 0;
                v = v.normalized;
                Vector4 t;
                t.x = -v.z;
                t.y = 0f;
                t.z = v.x;
                t.w = -1f;
                tangents[i] = t;
            }

            // At the poles the XZ projection is zero, so each pole copy gets the tangent a vertex
            // at its quadrant's middle would have. Quadrant 0, midway between +z and left, gives
            // (-1, 0, -1) normalized.
            tangents[vertices.Length - 4] = tangents[0] = (new Vector3(-1f, 0f, -1f)).normalized;
            tangents[vertices.Length - 3] = tangents[1] = (new Vector3(1f, 0f, -1f)).normalized;
            tangents[vertices.Length - 2] = tangents[2] = (new Vector3(1f, 0f, 1f)).normalized;
            tangents[vertices.Length - 1] = tangents[3] = (new Vector3(-1f, 0f, 1f)).normalized;

            // Assigning a Vector3 to a Vector4 sets w to 0, so w is set back to -1 for the eight
            // pole tangents.
            for (i = 0; i < 4; i++)
                tangents[vertices.Length - 1 - i].w = tangents[i].w = -1f;
        }

        #endregion

    }
}
