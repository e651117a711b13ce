/*
 * Scorches ground and clears vegetation where shells land, then undoes it when the level ends.
 * Awake takes a snapshot of the whole alphamap and all detail layers. TerraForm converts a world
 * impact point to alphamap texels and reads a square patch around it. Inside a circle it lowers
 * every splat layer, paints the scorchedTextureNumber layer and zeroes the detail layers.
 * OnDestroy writes the snapshot back.
 */
using UnityEngine;

public class Terra : MonoBehaviour {
	public int radius = 10;
	/// <summary>
	/// The fraction of the radius, measured from the centre, that is scorched at full strength.
	/// </summary>
	public float scorchedShare = 0.5f;

    private int alphaRadius;
    public int scorchedTextureNumber;	//vypalene textury v terenu, zavisi na Unity projektu
    /// <summary>
    /// World units per alphamap texel along x; the same value also converts z.
    /// </summary>
    private float alphaAxisDiv;
    private int xAlphaRes;
    private int zAlphaRes;
    private TerrainData tData;
    private Terrain terrain;
    private GameObject Player;

    private float[,,] alphamap;    //3D pole: vyska, sirka, texture 
    private float[,] heightmap;

    public int dataLayers = 2;

    private int[][,] detailmap;    //detaily	from 0 to infinity
    private int[][,] detailmapBackup;


    private void Awake()
	{
        detailmap = new int[dataLayers][,];
        detailmapBackup = new int[dataLayers][,];

        terrain = GetComponent<Terrain>();
		tData = terrain.terrainData;

        alphaAxisDiv = tData.size.x / tData.alphamapWidth;
        // radius is given in heightmap samples. With a 512 alphamap and a 513 heightmap, 10
        // becomes 9 texels.
        alphaRadius = (int)(radius * (float)tData.alphamapWidth / tData.heightmapWidth);

        saveData();

	}
	

	public void TerraForm(Vector3 impactPoint)
    {
        Vector3 impactOffset = impactPoint - terrain.transform.position;

        int alphaMapX = (int)(impactOffset.x / alphaAxisDiv);
        int alphaMapZ = (int)(impactOffset.z / alphaAxisDiv);
        // Keeps the square read around the impact inside the alphamap.
        alphaMapX = Mathf.Clamp(alphaMapX, alphaRadius, tData.alphamapWidth - alphaRadius);
        alphaMapZ = Mathf.Clamp(alphaMapZ, alphaRadius, tData.alphamapHeight - alphaRadius);

        float[,,] alphamap = tData.GetAlphamaps(alphaMapX - alphaRadius, alphaMapZ - alphaRadius, 2 * alphaRadius, 2 * alphaRadius);

        for (int i = 0; i<dataLayers; i++)
        {
            detailmap[i] = tData.GetDetailLayer(alphaMapX - alphaRadius, alphaMapZ - alphaRadius , 2 * alphaRadius, 2 * alphaRadius, i);
        }
                
        float dist;
        float distMul;

        for (int i = -alphaRadius, i2 = 0; i < alphaRadius; i++, i2++)
        {
            for (int j=-alphaRadius, j2=0; j < alphaRadius; j++, j2++)
            {
                // Only texels inside the circle change; the patch corners keep their textures and
                // details.
                if (i * i + j * j <= alphaRadius * alphaRadius)
                {
                    dist = Mathf.Sqrt(i * i + j * j);	//od stredu
                    distMul = dist / alphaRadius;	// 0-1
                    // With scorchedShare 0.5, the weight is 1 out to half the radius. It then
                    // falls linearly from 1 to 0.5 at the rim.
                    if (distMul < scorchedShare)
                    {
                        distMul = 1;
                    }
                    else
                    {
                        distMul = scorchedShare + (1 - distMul);
                    }

                    for (int k = 0; k < tData.alphamapLayers; k++)
                    {
                        alphamap[i2, j2, k] -= distMul;
                        if (alphamap[i2, j2, k] <= 0)
                            alphamap[i2, j2, k] = 0;
                    }

                    alphamap[i2, j2, scorchedTextureNumber] = distMul / 2;

                    for (int k = 0; k < dataLayers; k++)
                    {
                        detailmap[k][i2, j2] = 0;
                    }
                }
            }
        }

        tData.SetAlphamaps(alphaMapX - alphaRadius, alphaMapZ - alphaRadius, alphamap);

        for (int i = 0; i < dataLayers; i++)
        {
            tData.SetDetailLayer(alphaMapX - alphaRadius, alphaMapZ - alphaRadius, i, detailmap[i]);
        }
    }

    /// <summary>
    /// Calling this again replaces the restore point with the terrain's current state.
    /// </summary>
    public void saveData()
    {
        alphamap = tData.GetAlphamaps(0, 0, tData.alphamapWidth, tData.alphamapHeight);

        for (int i = 0; i < dataLayers; i++)
        {
            detailmapBackup[i] = tData.GetDetailLayer(0, 0, tData.detailWidth, tData.detailHeight, i);
        }
    }

    // TerrainData outlives the scene, so the maps are put back when the level goes.
    private void OnDestroy()
    {
        restoreData();
    }

    public void restoreData()
    {
        tData.SetAlphamaps(0, 0, alphamap);

        for (int i = 0; i < dataLayers; i++)
        {
            tData.SetDetailLayer(0, 0, i, detailmapBackup[i]);
        }
    }
}
