/*
 * Simulates a 2D water surface as a row of spring nodes along the top edge. InitWater builds the
 * nodes, a LineRenderer for the surface line, one quad mesh and one trigger per gap between nodes,
 * and a trigger box over the whole area. Each FixedUpdate moves the nodes toward the rest height
 * with a damped spring, spreads height differences to neighbours and reshapes the quads, while the
 * two end nodes are raised from time to time to keep the water moving. Splash, called from the
 * WaterDetector triggers, kicks one node and spawns particles.
 */
using UnityEngine;
using System.Collections;

public class Water : MonoBehaviour
{
    /// <summary>
    /// springconstant and damping pull each node back to rest, spread scales the pull between
    /// neighbours, and the last three constants feed the edge waves.
    /// </summary>
    private const float springconstant = 0.02f;
    private const float damping = 0.04f;
    private const float spread = 0.05f;
    private const float lineWidth = 0.1f;
    private const float z = -1;
    private const float nodeHeight = 0.4f;
    private const int nodeNumber = 1;
    private const float seconds = 1f;


    private float[] xpositions;
    private float[] ypositions;
    private float[] velocities;
    private float[] accelerations;

    private LineRenderer Body;

    private GameObject[] meshobjects;
    private Mesh[] meshes;
    private GameObject[] colliders;

    private float baseheight;
    private float bottom;

    private bool waving = false;


    public GameObject splash;
    public Material mat;
    public GameObject watermesh;

    public int SortingLayerOrder;
    public int SortingLayerID;

    public float WaterLeft = -10f;
    public float WaterWidth = 20f;
    public float WaterTop;
    public float WaterBottom = -5f;

    GameObject splashInstance;
    // Use this for initialization
    void Start()
    {
        InitWater(WaterLeft, WaterWidth, WaterTop, WaterBottom);
    }

    /// <summary>
    /// A box from (WaterLeft, WaterBottom) to (WaterLeft + WaterWidth, WaterTop); with the defaults
    /// and WaterTop 0 it spans x -10..10 and y -5..0.
    /// </summary>
    public Bounds Bounds()
    {
        Bounds b = new Bounds(Vector3.zero, Vector3.zero);
        b.min = new Vector3(WaterLeft, WaterBottom);
        b.max = new Vector3(WaterWidth + WaterLeft, WaterTop);
        return b;
    }
    public Bounds InternalBounds()
    {
        Bounds b = Bounds();
        // Expand adds to the size, so x and y shrink by 0.5 on each side, turning -10..10 into
        // -9.5..9.5, while z grows.
        b.Expand(new Vector3(-1, -1, 1));
        return b;
    }

    public void Splash(float xpos, float velocity)
    {

        if (xpos >= xpositions[0] && xpos <= xpositions[xpositions.Length - 1])
        {
            xpos = xpos - xpositions[0];

            // Maps xpos to the nearest node: with 101 nodes from -10 to 10, xpos 0 becomes 10
            // after the shift, and 100 * (10 / 20) gives index 50.
            int index = Mathf.RoundToInt((xpositions.Length - 1) * (xpos / (xpositions[xpositions.Length - 1] - xpositions[0])));

            velocities[index] = velocity;

            // Faster hits last longer: a velocity of -5 gives 0.93 + 0.35 = 1.28 s.
            float splashTime = 0.93f + Mathf.Abs(velocity) * 0.07f;
            foreach (var ps in splash.GetComponentsInChildren<ParticleSystem>())
            {
                // The lifetime is written to the splash prefab's systems, so the instance created
                // below starts with it.
                ps.startLifetime = splashTime;
            }

            Vector3 splashpos = new Vector3(xpositions[index], ypositions[index] - 0.35f, 5);
            // Only one splash exists at a time; Destroy removes it 0.3 s after its particles end,
            // and the null check then lets a new one spawn.
            if (splashInstance == null)
            {
                splashInstance = Instantiate(splash);
                splashInstance.transform.position = splashpos;
                foreach (var ps in splashInstance.GetComponentsInChildren<ParticleSystemRenderer>())
                {
                    ps.sortingLayerID = SortingLayerID;
                    ps.sortingOrder = SortingLayerOrder - 1;
                }
                Destroy(splashInstance, splashTime + 0.3f);
            }
        }
    }

    void FixedUpdate()
    {
        // Per step, the springs are integrated and the line drawn first, then heights spread to
        // neighbours, then the quads are rebuilt from the new heights.
        UpdatelineRender();
        WavePropagation();
        UpdateMeshes();

    }


    public IEnumerator MakeWave(float nodeHeight, int nodeNumber, float seconds, int position)
    {
        for (int i = 0; i < nodeNumber; i++)
            ypositions[position] = baseheight + nodeHeight;
        yield return new WaitForSeconds(seconds);
    }

    /// <summary>
    /// Raises both end nodes by nodeHeight, each with its own random wait in [seconds/2,
    /// 2*seconds]; waving stays true until the longer wait has passed, so UpdatelineRender starts
    /// no new pair before then.
    /// </summary>
    IEnumerator MakeLateralWave(float nodeHeight, int nodeNumber, float seconds)
    {
        waving = true;

        float seconds1 = Random.Range(seconds / 2, 2 * seconds);
        StartCoroutine(MakeWave(nodeHeight, nodeNumber, seconds1, 0));
        float seconds2 = Random.Range(seconds / 2, 2 * seconds);
        StartCoroutine(MakeWave(nodeHeight, nodeNumber, seconds2, ypositions.Length - 1));

        yield return new WaitForSeconds(seconds1 > seconds2 ? seconds1 : seconds2);
        waving = false;
    }

    void UpdatelineRender()
    {
        if (!waving)
            StartCoroutine(MakeLateralWave(nodeHeight, nodeNumber, seconds));

        float mass = 1;

        for (int i = 0; i < xpositions.Length; i++)
        {
            // A spring pulls each node toward baseheight and is damped by velocity; the steps are
            // scaled by Time.deltaTime * 60, so a 0.02 s physics step moves 1.2 times the
            // per-sixtieth amount.
            float springforce = springconstant * (ypositions[i] - baseheight);
            float dampingforce = velocities[i] * damping * Time.deltaTime * 60;
            float totalforce = -springforce - dampingforce;
            accelerations[i] = totalforce / mass;
            // The position moves by the old velocity before the velocity takes this step's
            // acceleration.
            ypositions[i] += velocities[i] * Time.deltaTime * 60;
            velocities[i] += accelerations[i] * Time.deltaTime * 60;
            // The line is drawn spread - 0.01 = 0.04 above each node.
            Body.SetPosition(i, new Vector3(xpositions[i], ypositions[i] + spread - 0.01f, z));
        }
    }

    void WavePropagation()
    {
        float[] leftDeltas = new float[xpositions.Length];
        float[] rightDeltas = new float[xpositions.Length];

        // do some passes where nodes pull on their neighbours
        for (int j = 0; j < 8; j++)
        {
            // Each pass pushes the neighbours' velocities toward this node's height: a node at 1.0
            // beside one at 0.0 adds 0.05 to the lower one's velocity per pass, eight passes in
            // all.
            for (int i = 0; i < xpositions.Length; i++)
            {
                if (i > 0)
                {
                    leftDeltas[i] = spread * (ypositions[i] - ypositions[i - 1]);
                    velocities[i - 1] += leftDeltas[i];
                }
                if (i < xpositions.Length - 1)
                {
                    rightDeltas[i] = spread * (ypositions[i] - ypositions[i + 1]);
                    velocities[i + 1] += rightDeltas[i];
                }
            }
        }

        // Heights are nudged only by the deltas from the last pass, which is all that leftDeltas
        // and rightDeltas still hold.
        for (int i = 0; i < xpositions.Length; i++)
        {
            if (i > 0)
                ypositions[i - 1] += leftDeltas[i];
            if (i < xpositions.Length - 1)
                ypositions[i + 1] += rightDeltas[i];
        }

    }

    void UpdateMeshes()
    {
        // meshes has one fewer entry than the node arrays, so i + 1 stays in range; each quad runs
        // from the surface at nodes i and i + 1 down to bottom.
        for (int i = 0; i < meshes.Length; i++)
        {
            Vector3[] vertices = new Vector3[4];
            vertices[0] = new Vector3(xpositions[i], ypositions[i], z);
            vertices[1] = new Vector3(xpositions[i + 1], ypositions[i + 1], z);
            vertices[2] = new Vector3(xpositions[i], bottom, z);
            vertices[3] = new Vector3(xpositions[i + 1], bottom, z);

            meshes[i].vertices = vertices;
        }
    }

    void InitWater(float Left, float Width, float Top, float Bottom)
    {
        // Five segments per world unit: a Width of 20 gives 100 segments and 101 nodes.
        int edgecount = Mathf.RoundToInt(Width) * 5;
        int nodecount = edgecount + 1;

        Body = gameObject.AddComponent<LineRenderer>();
        Body.material = mat;
        Body.material.renderQueue = 1000;
        Body.SetVertexCount(nodecount);
        Body.SetWidth(lineWidth, lineWidth);

        xpositions = new float[nodecount];
        ypositions = new float[nodecount];
        velocities = new float[nodecount];
        accelerations = new float[nodecount];

        meshobjects = new GameObject[edgecount];
        meshes = new Mesh[edgecount];
        colliders = new GameObject[edgecount];

        baseheight = Top;
        bottom = Bottom;


        BoxCollider2D bc = gameObject.AddComponent<BoxCollider2D>();
        bc.offset = new Vector2(Left + Width / 2, (Top + Bottom) / 2);
        bc.size = new Vector2(Width, Top - Bottom);
        bc.isTrigger = true;

        for (int i = 0; i < nodecount; i++)
        {
            ypositions[i] = Top;
            // Nodes are evenly spaced: with Left -10 and Width 20, node i sits at -10 + 0.2 i.
            xpositions[i] = Left + Width * i / edgecount;
            accelerations[i] = 0;
            velocities[i] = 0;
            Body.SetPosition(i, new Vector3(xpositions[i], ypositions[i], z));
        }

        for (int i = 0; i < edgecount; i++)
        {
            meshes[i] = new Mesh();

            Vector3[] vertices = new Vector3[4];
            vertices[0] = new Vector3(xpositions[i], ypositions[i], z);
            vertices[1] = new Vector3(xpositions[i + 1], ypositions[i + 1], z);
            vertices[2] = new Vector3(xpositions[i], bottom, z);
            vertices[3] = new Vector3(xpositions[i + 1], bottom, z);

            Vector2[] uvs = new Vector2[4];
            // u runs across the full width over all the quads, so one texture spans the whole
            // water; v is 1 at the surface and 0 at the bottom.
            float tu = (float)i / (float)edgecount;
            float tu2 = (float)(i + 1) / (float)edgecount;
            uvs[0] = new Vector2(tu, 1);
            uvs[1] = new Vector2(tu2, 1);
            uvs[2] = new Vector2(tu, 0);
            uvs[3] = new Vector2(tu2, 0);

            // The vertices are top-left, top-right, bottom-left and bottom-right, and these two
            // triangles cover the quad.
            int[] tris = new int[6] { 0, 1, 3, 3, 2, 0 };
            meshes[i].vertices = vertices;
            meshes[i].uv = uvs;
            meshes[i].triangles = tris;

            meshobjects[i] = Instantiate(watermesh, Vector3.zero, Quaternion.identity);
            meshobjects[i].GetComponent<MeshFilter>().mesh = meshes[i];

            meshobjects[i].GetComponent<MeshRenderer>().sortingLayerID = SortingLayerID;
            meshobjects[i].GetComponent<MeshRenderer>().sortingOrder = SortingLayerOrder;

            meshobjects[i].transform.parent = transform;

            colliders[i] = new GameObject();
            colliders[i].name = "Trigger";

            colliders[i].AddComponent<BoxCollider2D>();
            colliders[i].transform.parent = transform;
            // Each trigger is one segment wide and, at the default box height of 1, covers Top - 1
            // up to Top.
            colliders[i].transform.position = new Vector3(Left + Width * (i + 0.5f) / edgecount, Top - 0.5f, 0);
            colliders[i].transform.localScale = new Vector3(Width / edgecount, 1f, 1f);
            colliders[i].GetComponent<BoxCollider2D>().isTrigger = true;

            // WaterDetector reaches this Water through the parent set above.
            colliders[i].AddComponent<WaterDetector>();
        }
    }
}
