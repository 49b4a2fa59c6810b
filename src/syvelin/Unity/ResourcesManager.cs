using System;
using System.Collections.Generic;
using UnityEngine;

namespace syvelin.Unity
{
    /// <summary>
    /// Owns every texture it creates: entries stay until one of the destroy methods or
    /// DestroyAllResources removes them, and each public method catches and logs its own exceptions
    /// instead of throwing.
    /// </summary>
    public class ResourcesManager
    {
        /// <summary>
        /// Keys are unique; a null key makes the dictionary throw, which the callers turn into a
        /// logged null or empty result.
        /// </summary>
        private Dictionary<string, Texture2D> m_textures2d = new Dictionary<string, Texture2D> ();

        /// <summary>
        /// Creates the texture2 d from byte[] and texture key
        /// </summary>
        /// <param name="strKey">str key</param>
        /// <param name="data">data</param>
        public Texture2D CreateTexture2D(string strKey, byte[] data) {
            Texture2D texture = null;
            
            try{
                // A duplicate key is refused rather than replacing the cached texture, so the
                // existing one is never orphaned; the caller gets null back.
                if (m_textures2d.ContainsKey (strKey)) {
                    throw new syvelinException (EError.Failed, "Texture2D with associated key "+strKey+" already exist");    
                }
                
                // The 2x2 size and format are placeholders; LoadImage resizes the texture and
                // replaces its format to match the decoded data.
                texture = new Texture2D(2, 2, TextureFormat.PVRTC_RGBA4, false);
                ImageConversion.LoadImage(texture, data);
                // Uploads the decoded pixels to the GPU and keeps the texture readable.
                texture.Apply(false, false);
                
                // Added only after decoding, so a texture whose load threw never enters the cache.
                m_textures2d.Add(strKey, texture);    
            } catch(Exception e) {
                Console.WriteLine(e);   
            }
            
            return texture;
        }
        
        /// <summary>
        /// Destroies the texture2 d by its texture key
        /// </summary>
        /// <param name="strKey">texture key to be destoried</param>
        public void DestoryTexture2D(string strKey) {
            try{
                if(m_textures2d.ContainsKey(strKey)) {
                    // Object.Destroy is deferred to the end of the frame, so the texture stays
                    // usable for the rest of this frame.
                    UnityEngine.Object.Destroy(m_textures2d[strKey]);
                    m_textures2d[strKey] = null;
                    
                    m_textures2d.Remove (strKey);
                }
            } catch(Exception e) {
                Console.WriteLine(e);
            }
        }
        
        /// <summary>
        /// Gets the texture2 d by strKey
        /// </summary>
        /// <param name="strKey">str key</param>
        public Texture2D GetTexture2D(string strKey) {
            Texture2D textureObject = null;
            
            try {
                if(m_textures2d.ContainsKey(strKey)) {
                    textureObject = m_textures2d[strKey];
                }
            } catch(Exception e) {
                Console.WriteLine(e);   
            }
            
            return textureObject;
        }
        
        /// <summary>
        /// Gets the or create texture2 d by strKey and data
        /// </summary>
        /// <param name="strKey">String key</param>
        /// <param name="data">Data</param>
        public Texture2D GetOrCreateTexture2D(string strKey, byte[] data) {
            Texture2D textureObject = null;
            
            try {
                if(m_textures2d.ContainsKey(strKey)) {
                    textureObject = m_textures2d[strKey];
                } else {
                    textureObject = CreateTexture2D(strKey, data); 
                }
            } catch(Exception e) {
                Console.WriteLine(e);   
            }
            
            return textureObject;
        }
        
        /// <summary>
        /// Gets the texture2 d key by texture
        /// </summary>
        /// <param name="texture">texture</param>
        public string GetTexture2DKey(Texture2D texture) {
            string strKey = "";
            
            try {
                // Linear scan; with two keys on the same texture, the first one enumerated wins.
                // Returns the empty string when not found.
                if (m_textures2d.ContainsValue (texture)) {
                    foreach (KeyValuePair<string, Texture2D> t in m_textures2d) {
                        if(t.Value == texture) {
                            strKey = t.Key;
                            break;   
                        }
                    }
                }
            } catch(Exception e) {
                Console.WriteLine(e);   
            }
            
            return strKey;   
        }
        
        /// <summary>
        /// Destroies the texture2 d by its texture key
        /// </summary>
        /// <param name="strKey">texture key</param>
        public void DestroyTexture2D(string strKey) {
            try{
                if (m_textures2d.ContainsKey (strKey)) {
                    UnityEngine.Object.Destroy (m_textures2d[strKey]);
                    m_textures2d.Remove(strKey);
                }
            } catch(Exception e) {
                Console.WriteLine(e);
            }
        }
        
        /// <summary>
        /// Destroys all cached resources and runs the garbage collector
        /// </summary>
        public void DestroyAllResources() {
            try{
                free_texture2d ();
                // Runs after the textures are released so their managed wrappers can be collected.
                GC.Collect ();
            } catch(Exception e) {
                Console.WriteLine(e);
            }
        }
        
        /// <summary>
        /// Free texture2ds
        /// </summary>
        private void free_texture2d() {
            try{
                foreach(KeyValuePair<string, Texture2D> txt in m_textures2d) {
                    UnityEngine.Object.Destroy(txt.Value);   
                }
                
                // Clearing after the loop, not inside it, avoids modifying the dictionary while
                // enumerating it.
                m_textures2d.Clear ();
            } catch(Exception e) {
                Console.WriteLine(e);   
            }
        }
    }
}
