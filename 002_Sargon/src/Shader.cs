 /*
  * Wraps an SFML shader behind a disposable type, exposing the SFML object only inside the
  * library.
  */
 using SFML.Graphics;
 using System;
 

namespace Sargon
{


    public class Shader : IDisposable
    {

        SFML.Graphics.Shader _shader_obj;

        private Shader()
        {
            _shader_obj = null;
        }

        public Shader(string source)
        {
            // The cast picks the string overload; with no vertex shader, the string is given as
            // the fragment shader.
            _shader_obj = new SFML.Graphics.Shader((string)null, source);
        }

        internal bool active
        {
            // False only after the private constructor, which leaves no SFML object.
            get { return _shader_obj != null; }
        }

        internal SFML.Graphics.Shader sfml_shader_object
        {
            get { return _shader_obj; }

        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_shader_obj != null)
                    _shader_obj.Dispose();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

    }

}
