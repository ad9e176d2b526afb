/*
 * Copies the public, readable and writable, non-indexed properties of an object onto a fresh
 * instance of its runtime type at construction. Restore writes those saved values back onto the
 * same original. Values are assigned as-is, so reference-typed properties end up shared rather
 * than duplicated.
 */
using System;

namespace Velvilia.ClasNXLite.Utility
{
    public class SnapShot<T>
    {
        private T _Original;
        private T _Copy;

        public SnapShot(T original)
        {
            _Original = original;
            CreateSnapShot();
        }

        private void CreateSnapShot()
        {
            // The runtime type needs a public parameterless constructor, and a null original
            // throws here.
            _Copy = (T)Activator.CreateInstance(_Original.GetType());

            foreach (var prop in _Original.GetType().GetProperties())
            {
                if (prop.CanRead && prop.CanWrite && prop.GetIndexParameters().Length == 0)
                {
                    object val = prop.GetValue(_Original, null);
                    _Copy.GetType().GetProperty(prop.Name).SetValue(_Copy, val, null);
                }
            }
        }

        public void Restore()
        {
            foreach (var prop in _Copy.GetType().GetProperties())
            {
                if (prop.CanRead && prop.CanWrite && prop.GetIndexParameters().Length == 0)
                {
                    object val = prop.GetValue(_Copy, null);
                    _Original.GetType().GetProperty(prop.Name).SetValue(_Original, val, null);
                }
            }
        }
    }
}
