// Stand-in for RhinoCommon's document objects and geometry: Rhino's geometry kernel is not rebuilt, so these members change nothing.
using System.Collections.Generic;
using Rhino.Geometry;

namespace Rhino.DocObjects
{
    public enum ObjectType
    {
        Brep
    }

    public class ObjectEnumeratorSettings
    {
        public ObjectType ObjectTypeFilter { get; set; }
    }

    public class RhinoObject
    {
    }

    public class BrepObject : RhinoObject
    {
        public Brep BrepGeometry { get; } = new Brep();
    }

    public class ObjRef
    {
        public ObjRef(RhinoObject rhinoObject)
        {
        }
    }
}

namespace Rhino.DocObjects.Tables
{
    public class ObjectTable
    {
        /// <summary>
        /// This always yields no objects, so any loop over it never runs. RhinoCommon instead
        /// enumerates the document's objects that match the filter.
        /// </summary>
        public IEnumerable<RhinoObject> GetObjectList(ObjectEnumeratorSettings settings) => new RhinoObject[0];

        public bool Replace(ObjRef objref, Brep brep) => false;
    }

    public class LayerTable
    {
        public bool Delete(int layerIndex, bool quiet) => false;
    }

    public class ViewTable
    {
        public void Redraw()
        {
        }
    }
}

namespace Rhino.Geometry
{
    public class Brep
    {
        public bool IsSurface => false;
        public bool IsValid => true;
        public BrepEdgeList Edges { get; } = new BrepEdgeList();
        public BrepFaceList Faces { get; } = new BrepFaceList();

        public void Standardize()
        {
        }

        public void Compact()
        {
        }
    }

    public class BrepEdge
    {
        public int EdgeIndex { get; }
    }

    public class BrepEdgeList : List<BrepEdge>
    {
        public bool SplitKinkyEdge(int edgeIndex, double kinkToleranceRadians) => false;
    }

    public class BrepFaceList
    {
        public int SplitClosedFaces(int minimumDegree) => 0;
    }
}
