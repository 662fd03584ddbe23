/*
 * Replaces the normals of a skinned mesh's shared mesh with normals saved earlier, through two
 * routes. BuildBlendShapes snapshots the working mesh's vertices and normals into one BlendShape,
 * and CreateMorphFile writes that snapshot as a text file. ChangeNormalVal reads such a text file
 * back and matches each mesh vertex to a stored vertex by position. It then copies the stored
 * normal onto the mesh and also writes the matched normals to a binary file.
 * ChangeNormalValFromBinfile applies a binary file of that kind directly, one float triple per
 * vertex in mesh order.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;

public class AmendNormals : MonoBehaviour
{
    /// <summary>
    /// One stored vertex: its index in the mesh it came from, plus its position and normal at
    /// capture time.
    /// </summary>
    internal class BlendShapeVertex
    {
        public ushort originalIndex;
        public Vector3 position;
        public Vector3 normal;
    }
 
    internal class BlendShape
    {
        public BlendShapeVertex[] vertices;
    }
 
    /// <summary>
    /// Both sourceMesh and _workingMesh end up pointing at the renderer's shared mesh, so edits
    /// reach every object that shares that mesh.
    /// </summary>
    public UnityEngine.Mesh sourceMesh; // assign the source Mesh in the Inspector

    [NonSerialized] BlendShape[] _blendShapes;
    private Mesh _workingMesh;
    
    public void ChangeNormalValFromBinfile(GameObject obj,byte[] Bytes)
    {
        // The reader works on a copy, so the caller's array is never read through the stream.
        byte[] tempD = Bytes.Clone() as byte[];
		using (var mem = new  MemoryStream (tempD))
		{
			BinaryReader reader = new BinaryReader(mem);
			// Requires obj to carry a SkinnedMeshRenderer; without one, the access to sharedMesh
			// throws.
			SkinnedMeshRenderer _so =  (SkinnedMeshRenderer)obj.gameObject.GetComponent(typeof(SkinnedMeshRenderer));
			sourceMesh = _so.sharedMesh;
			_workingMesh = _so.sharedMesh;
	
			Vector3[] verts = sourceMesh.vertices;
			Vector3[] nors =  sourceMesh.normals;
			// Each vertex consumes 12 bytes (three floats) in mesh order, so a 1000-vertex mesh
			// needs at least 12000 bytes or ReadSingle throws.
			for (int i = 0; i < sourceMesh.vertexCount; ++i) 
			{
				Vector3 v3 = nors[i];
				v3.x = reader.ReadSingle();
				v3.y = reader.ReadSingle();
				v3.z = reader.ReadSingle();
				nors[i]=v3;
			}
			reader.Close();

			
			// Vertices are assigned back unchanged; only the normals differ.
			_workingMesh.vertices = verts;
			_workingMesh.normals = nors;
		}
    }
    
    /// <summary>
    /// Relies on sourceMesh and _workingMesh having been assigned already, for example by
    /// ChangeNormalValFromBinfile.
    /// </summary>
    private void ChangeNormalVal(string filepath)
    {
        FileInfo _fi = new FileInfo(filepath+"//GirlAllVertexesAndNormals.txt");
        if (!_fi.Exists)
        {
            print("log.ChangeNormalVal Error");
            return;
        }
        
        StreamReader sr = File.OpenText(filepath + "//GirlAllVertexesAndNormals.txt");    //创建读取器

        string line = sr.ReadLine();
        int count = System.Int32.Parse(line);
        // The file layout is one shape count, then for each shape a vertex count followed by seven
        // lines per vertex: index, position x y z, normal x y z.
        _blendShapes = new BlendShape[count];
        for (ushort ir = 0; ir < count; ++ir)
        {
            _blendShapes[ir] = new BlendShape();                   //为数组赋值

            line = sr.ReadLine();
            // Counts and indices are parsed as UInt16, as CreateMorphFile writes them, so values up
            // to 65535 read back.
            ushort vertexesCount = System.UInt16.Parse(line);
            List<BlendShapeVertex> buildVerts = new List<BlendShapeVertex>(vertexesCount);
            for (ushort i = 0; i < vertexesCount; ++i)
            {
                line = sr.ReadLine();

                BlendShapeVertex v = new BlendShapeVertex();                               //new一个BlendShapeVertex对象
                v.originalIndex = System.UInt16.Parse(line);                        //将数值解析

                line = sr.ReadLine();
                v.position.x = System.Single.Parse(line);                                  //读取数值指针下移
                line = sr.ReadLine();
                v.position.y = System.Single.Parse(line);
                line = sr.ReadLine();
                v.position.z = System.Single.Parse(line);
                line = sr.ReadLine();
                v.normal.x = System.Single.Parse(line);
                line = sr.ReadLine();
                v.normal.y = System.Single.Parse(line);
                line = sr.ReadLine();
                v.normal.z = System.Single.Parse(line);

                buildVerts.Add(v);                                                          //添加到容器中
            }
            _blendShapes[ir].vertices = buildVerts.ToArray();
        }

        sr.Close();
        sr.Dispose();
        
        // FileMode.CreateNew throws if a .bin file named after this GameObject already exists.
        FileStream outFile = new FileStream (filepath + "//" + name + ".bin",FileMode.CreateNew,FileAccess.Write);
        BinaryWriter writer = new BinaryWriter (outFile);

        int verticesCount = 0;                                                                   //计数
        int goodCount = 0;
        
        Vector3[] vertices = sourceMesh.vertices;
        Vector3[] normals = sourceMesh.normals;
            for (ushort ir = 0; ir < count; ++ir)
            {
                BlendShape bs = _blendShapes[ir];
                // For each mesh vertex, the first stored vertex within 0.001 on every axis wins,
                // and break stops the search. For example, (1, 2, 3) matches (1.0005, 2, 2.9992).
                // Vertices with no match keep their normal and write nothing.
                for (int i = 0; i < sourceMesh.vertexCount; i++)
                {
                    for (int j = 0; j < bs.vertices.Length; j++)
                    {
                        if (Math.Abs(vertices[i].x - bs.vertices[j].position.x) < 0.001
                            && Math.Abs(vertices[i].y - bs.vertices[j].position.y) < 0.001
                            && Math.Abs(vertices[i].z - bs.vertices[j].position.z) < 0.001)
                        {
                        goodCount++;

                        Vector3 _v3=normals[i];

                        _v3.x = bs.vertices[j].normal.x;
                        _v3.y = bs.vertices[j].normal.y;
                        _v3.z = bs.vertices[j].normal.z;

                            // Each match appends 12 bytes. The binary output therefore lists only
                            // matched vertices, once per shape.
                            writer.Write(_v3.x);
                            writer.Write(_v3.y);
                            writer.Write(_v3.z);

                            normals[i] = _v3;
                            verticesCount++;
                            
                            
                            break;
                        }
                    }
                }

            }
        writer.Close ();
        outFile.Close ();
        outFile.Dispose ();
        print (name+":"+goodCount+"|" + verticesCount);
        _workingMesh.vertices = vertices;
        _workingMesh.normals = normals;
    }
    
    /// <summary>
    /// Captures the current working mesh as a single shape. Each vertex's originalIndex is its
    /// position in the mesh, cast to ushort.
    /// </summary>
    private void BuildBlendShapes()
    {
        _blendShapes = new BlendShape[1];
        for (ushort ir = 0; ir < 1; ++ir)
        {
            _blendShapes[ir] = new BlendShape();
            Vector3[] verts = _workingMesh.vertices;
            Vector3[] nors = _workingMesh.normals;
            List<BlendShapeVertex> buildVerts = new List<BlendShapeVertex>(_workingMesh.vertexCount);
            for (int i = 0; i < _workingMesh.vertexCount; ++i)
            {
                BlendShapeVertex v = new BlendShapeVertex();
                v.originalIndex = (ushort)i;
                v.position = verts[i];
                v.normal = nors[i];
                buildVerts.Add(v);
            }
            
            _blendShapes[ir].vertices = buildVerts.ToArray();
        }
    }
    
    /// <summary>
    /// An existing file is appended to rather than replaced, so repeated calls add further blocks
    /// after the first.
    /// </summary>
    private void CreateMorphFile(string path, string fileName)
    {
        StreamWriter sw;
        FileInfo _fi = new FileInfo(path + "//" + fileName);
        if (!_fi.Exists)
        {
            sw = _fi.CreateText();
        }
        else
        {
            sw = _fi.AppendText();
        }

        // The header is always 1, because only _blendShapes[0] is written. This is the layout
        // ChangeNormalVal parses.
        sw.WriteLine(1);
        for(ushort i = 0; i < 1; ++i) 
        {
            BlendShape bs = _blendShapes[i];
            sw.WriteLine(bs.vertices.Length);
            for(ushort j = 0; j < bs.vertices.Length; ++j)
            {
                sw.WriteLine(bs.vertices[j].originalIndex);
                sw.WriteLine(bs.vertices[j].position.x);
                sw.WriteLine(bs.vertices[j].position.y);
                sw.WriteLine(bs.vertices[j].position.z);
                sw.WriteLine(bs.vertices[j].normal.x);
                sw.WriteLine(bs.vertices[j].normal.y);
                sw.WriteLine(bs.vertices[j].normal.z);
            }
        }
        sw.Close();
        sw.Dispose();
    }
}
