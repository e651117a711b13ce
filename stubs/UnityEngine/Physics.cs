// Stand-in for the Unity engine: rigid bodies, sphere and terrain colliders, triggers and terrain maps.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool useGravity = true;
        public bool isKinematic;
        public bool detectCollisions = true;
        public Vector3 position { get => transform.position; set => transform.position = value; }
        public Quaternion rotation { get => transform.rotation; set => transform.rotation = value; }
        /// <summary>
        /// Unlike Unity, where MovePosition takes effect in the next physics step, this stub sets
        /// the position at once.
        /// </summary>
        public void MovePosition(Vector3 position) => this.position = position;
        public void MoveRotation(Quaternion rotation) => this.rotation = rotation;
    }

    public abstract class Collider : Component
    {
        public bool isTrigger;
        internal abstract bool Touches(Vector3 centre, float radius);
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
        internal override bool Touches(Vector3 centre, float r) => Vector3.Distance(transform.position, centre) <= radius + r;
    }

    /// <summary>The flat surface at the terrain's height, over its area only.</summary>
    public class TerrainCollider : Collider
    {
        internal override bool Touches(Vector3 c, float r)
        {
            Vector3 p = transform.position, size = GetComponent<Terrain>().terrainData.size;
            return c.x >= p.x && c.z >= p.z && c.x <= p.x + size.x && c.z <= p.z + size.z && c.y - r <= p.y;
        }
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask) =>
            Object.FindObjectsOfType<Collider>().Where(c => (layerMask & 1 << c.gameObject.layer) != 0 && c.Touches(position, radius)).ToArray();

        static bool Detects(Collider c) => c && c.GetComponent<Rigidbody>() is not { detectCollisions: false };

        static bool Overlap(Collider a, Collider b) =>
            a is SphereCollider s ? b.Touches(s.transform.position, s.radius) : b is SphereCollider t && a.Touches(t.transform.position, t.radius);

        /// <summary>Moves the bodies one fixed step, then sends OnTriggerEnter to both objects of each pair that starts to overlap.</summary>
        internal static void Step()
        {
            // Bodies move by gravity and their velocity alone: unlike Unity, this stub resolves no
            // collisions, so non-trigger bodies pass through each other and through the terrain.
            foreach (Rigidbody body in Object.FindObjectsOfType<Rigidbody>().Where(b => !b.isKinematic))
            {
                if (body.useGravity) body.velocity += gravity * Time.fixedDeltaTime;
                body.position += body.velocity * Time.fixedDeltaTime;
            }
            Collider[] all = Object.FindObjectsOfType<Collider>().Where(Detects).ToArray();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < all.Length; i++)
                for (int j = i + 1; j < all.Length; j++)
                    if ((all[i].isTrigger || all[j].isTrigger) && (all[i].GetComponent<Rigidbody>() || all[j].GetComponent<Rigidbody>()) && Overlap(all[i], all[j]))
                        now.Add((all[i], all[j]));
            // Only OnTriggerEnter goes out here; Unity also sends OnTriggerStay, OnTriggerExit and
            // the OnCollision messages, which this stub never sends.
            foreach (var (a, b) in now.Except(touching).ToList())
            {
                if (!Detects(a) || !Detects(b)) continue;
                foreach (MonoBehaviour m in a.gameObject.GetComponents<MonoBehaviour>()) Host.Send(m, "OnTriggerEnter", b);
                foreach (MonoBehaviour m in b.gameObject.GetComponents<MonoBehaviour>()) Host.Send(m, "OnTriggerEnter", a);
            }
            touching = now;
        }
    }

    public class Terrain : Behaviour
    {
        public TerrainData terrainData;
    }

    /// <summary>The terrain's texture (alpha) and detail maps; an area outside the map throws.</summary>
    public class TerrainData : Object
    {
        public Vector3 size;
        public int heightmapWidth, alphamapWidth, alphamapHeight, alphamapLayers, detailWidth, detailHeight;
        readonly float[,,] alphamaps;
        readonly int[][,] details;

        /// <summary>Square alpha and detail maps of mapSize with that many layers: the first texture everywhere, one detail on each cell.</summary>
        public TerrainData(Vector3 size, int heightmapWidth, int mapSize, int layers)
        {
            this.size = size;
            this.heightmapWidth = heightmapWidth;
            alphamapWidth = alphamapHeight = detailWidth = detailHeight = mapSize;
            alphamapLayers = layers;
            alphamaps = new float[mapSize, mapSize, layers];
            details = new int[layers][,];
            for (int k = 0; k < layers; k++) details[k] = new int[mapSize, mapSize];
            for (int i = 0; i < mapSize; i++)
                for (int j = 0; j < mapSize; j++)
                {
                    alphamaps[i, j, 0] = 1;
                    for (int k = 0; k < layers; k++) details[k][i, j] = 1;
                }
        }

        static void Check(int x, int y, int width, int height, int mapWidth, int mapHeight)
        {
            if (x < 0 || y < 0 || x + width > mapWidth || y + height > mapHeight)
                throw new ArgumentException($"area ({x}, {y}, {width}, {height}) lies outside the map");
        }

        public float[,,] GetAlphamaps(int x, int y, int width, int height)
        {
            Check(x, y, width, height, alphamapWidth, alphamapHeight);
            var map = new float[height, width, alphamapLayers];
            for (int i = 0; i < height; i++)
                for (int j = 0; j < width; j++)
                    for (int k = 0; k < alphamapLayers; k++) map[i, j, k] = alphamaps[y + i, x + j, k];
            return map;
        }

        public void SetAlphamaps(int x, int y, float[,,] map)
        {
            Check(x, y, map.GetLength(1), map.GetLength(0), alphamapWidth, alphamapHeight);
            for (int i = 0; i < map.GetLength(0); i++)
                for (int j = 0; j < map.GetLength(1); j++)
                    for (int k = 0; k < alphamapLayers; k++) alphamaps[y + i, x + j, k] = map[i, j, k];
        }

        public int[,] GetDetailLayer(int x, int y, int width, int height, int layer)
        {
            Check(x, y, width, height, detailWidth, detailHeight);
            var map = new int[height, width];
            for (int i = 0; i < height; i++)
                for (int j = 0; j < width; j++) map[i, j] = details[layer][y + i, x + j];
            return map;
        }

        public void SetDetailLayer(int x, int y, int layer, int[,] map)
        {
            Check(x, y, map.GetLength(1), map.GetLength(0), detailWidth, detailHeight);
            for (int i = 0; i < map.GetLength(0); i++)
                for (int j = 0; j < map.GetLength(1); j++) details[layer][y + i, x + j] = map[i, j];
        }
    }
}
