/*
 * Adds an inspector context-menu command that logs this object's full hierarchy path, such as
 * "/Root/Child/Leaf".
 */
using UnityEngine;

public class PrintHierarchyPath : MonoBehaviour {
    [ContextMenu("PrintPath")]
    void PrintPath() {
        Transform current = transform;
        string path = transform.name;
        while (current.parent != null) {
            current = current.parent;
            path = current.name + "/" + path;
        }
        path = "/" + path;
        print(path);
    }
}
