/*
 * Resizes images on the CPU and captures a screen area into a texture. The two ResizeTexture
 * overloads run the same loop: one over a caller-supplied pixel array of given size, and one over
 * mip level 0 of a Texture2D. Each output pixel is mapped back to a source position and filled by
 * nearest, bilinear or box-average sampling, and the result becomes a new RGBA32 texture without
 * mipmaps. ScreenShotArea builds a temporary orthographic camera and lets
 * MatchCameraViewportToObjectBounds shrink its viewport rect to where a bounds box appears. It
 * then renders into a render texture and reads that rect back.
 */
using UnityEngine;

namespace syvelin.Unity
{
    //--------------------------------------------
    public class syvelinImageUtility
    {
        /// <summary>
        /// Sampling used for each output pixel: one source pixel, a blend of four neighbors, or the
        /// mean of a box of pixels.
        /// </summary>
        public enum ImageFilterMode : int
        {
            Nearest = 0,
            Biliner = 1,
            Average = 2
        }

        /*
         * Postprocessing Scale
         * 
         * 0.5 = 50% scale
         * 0.1 = 10% scale
         */
        public static Texture2D ResizeTexture(Color[] aSourceColor, int sourceWidth, int sourceHeight, float pScale = 1f, ImageFilterMode pFilterMode = ImageFilterMode.Average)
        {
            Vector2 sourceSize = new Vector2(sourceWidth, sourceHeight);

            // Output size is the source size times pScale, rounded to whole pixels. Example: 100
            // by 60 at 0.5 gives 50 by 30.
            float cx = Mathf.RoundToInt(sourceWidth * pScale);
            float cy = Mathf.RoundToInt(sourceHeight * pScale);

            // Created with mipmaps off, so SetPixels below fills the only level.
            Texture2D outputTexture = new Texture2D((int)cx, (int)cy, TextureFormat.RGBA32, false);

            int totalLength = (int)cx * (int)cy;
            Color[] aColor = new Color[totalLength];
            // Number of source pixels covered by one output pixel on each axis; the Average mode
            // uses it as its box size.
            Vector2 pixelSize = new Vector2(sourceSize.x / cx, sourceSize.y / cy);

            Vector2 sourcePixel;
            // Walks the output row by row, left to right, matching the flat pixel order that
            // SetPixels takes.
            for (int i = 0; i < totalLength; i++)
            {
                // Column and row of output pixel i. Example: cx 50 and i 120 give x 20 and y 2.
                float x = i % cx;
                float y = Mathf.Floor(i / cx);

                // Scales the output position back to source coordinates. Because x stays below cx,
                // the result stays below the source width. Example: x 20 of 50 over a 100-wide
                // source gives 40.
                sourcePixel.x = (x / cx) * sourceSize.x;
                sourcePixel.y = (y / cy) * sourceSize.y;

                if (pFilterMode == ImageFilterMode.Nearest)
                {
                    // IMPORTANT! this fixes my rounding errors (pixels being writen at 49.99/50.01)
                    sourcePixel.x = Mathf.Min(Mathf.Round(sourcePixel.x), sourceSize.x - 1);
                    sourcePixel.y = Mathf.Min(Mathf.Round(sourcePixel.y), sourceSize.y - 1);

                    // Source row times width plus column. Rounding is kept within the last column
                    // and row, so this index stays inside the source.
                    int index = (int)(sourcePixel.y * sourceSize.x + sourcePixel.x);
                    aColor[i] = aSourceColor[index];
                }
                else if (pFilterMode == ImageFilterMode.Biliner)
                {
                    // The fractional parts are the blend weights toward the right column and the
                    // upper row.
                    float x_fraction = sourcePixel.x - Mathf.Floor(sourcePixel.x);
                    float y_fraction = sourcePixel.y - Mathf.Floor(sourcePixel.y);

                    int index_BL = (int)(Mathf.Floor(sourcePixel.y) * sourceSize.x + Mathf.Floor(sourcePixel.x));
                    // Ceil is clamped to the last column and row, so pixels on the far edge reuse
                    // their own column or row instead of reading past it.
                    int index_BR = (int)(Mathf.Floor(sourcePixel.y) * sourceSize.x + Mathf.Min(Mathf.Ceil(sourcePixel.x), sourceSize.x - 1));
                    int index_TL = (int)(Mathf.Min(Mathf.Ceil(sourcePixel.y), sourceSize.y - 1) * sourceSize.x + Mathf.Floor(sourcePixel.x));
                    int index_TR = (int)(Mathf.Min(Mathf.Ceil(sourcePixel.y), sourceSize.y - 1) * sourceSize.x + Mathf.Min(Mathf.Ceil(sourcePixel.x), sourceSize.x - 1));

                    // Blends horizontally along the lower and upper rows, then vertically between
                    // those two results.
                    aColor[i] = Color.Lerp(Color.Lerp(aSourceColor[index_BL], aSourceColor[index_BR], x_fraction), Color.Lerp(aSourceColor[index_TL], aSourceColor[index_TR], x_fraction), y_fraction);
                }
                else if (pFilterMode == ImageFilterMode.Average)
                {
                    // Box of about pixelSize centered on the source position, clamped to the
                    // source edges; the end bounds are exclusive. Example: pixelSize 2 and source
                    // x 40 give columns 39 and 40.
                    int startX = (int)Mathf.Max(Mathf.Floor(sourcePixel.x - pixelSize.x * 0.5f), 0);
                    int endX = (int)Mathf.Min(Mathf.Ceil(sourcePixel.x + pixelSize.x * 0.5f), sourceSize.x);
                    int startY = (int)Mathf.Max(Mathf.Floor(sourcePixel.y - pixelSize.y * 0.5f), 0);
                    int endY = (int)Mathf.Min(Mathf.Ceil(sourcePixel.y + pixelSize.y * 0.5f), sourceSize.y);

                    Color outputcolor = new Color();
                    float pixelCount = 0;

                    for (int iterY = startY; iterY < endY; iterY++)
                    {
                        for (int iterX = startX; iterX < endX; iterX++)
                        {
                            // Adds up each covered pixel; dividing by pixelCount below gives their
                            // mean, alpha included.
                            outputcolor += aSourceColor[(int)(iterY * sourceSize.x + iterX)];
                            pixelCount += 1;
                        }
                    }

                    aColor[i] = outputcolor / pixelCount;
                }
            }

            // Apply uploads the written pixels so the texture can be rendered.
            outputTexture.SetPixels(aColor);
            outputTexture.Apply();

            return outputTexture;
        }

        // https://forum.unity3d.com/threads/runtime-texture2d-resizing.298285/#post-1952225

        public static Texture2D ResizeTexture(Texture2D pSource, ImageFilterMode pFilterMode, float pScale)
        {
            //*** Variables
            // Pixel color
            Color[] aSourceColor = pSource.GetPixels(0);

            // Sizes come from pSource; the rest of the loop matches the array overload step for
            // step.
            Vector2 sourceSize = new Vector2(pSource.width, pSource.height);

            // SCALE
            /*
             * 0.5 = 50% scale
             * 0.1 = 10% scale
             */
            float cx = Mathf.RoundToInt(pSource.width * pScale);
            float cy = Mathf.RoundToInt(pSource.height * pScale);

            Texture2D outputTexture = new Texture2D((int)cx, (int)cy, TextureFormat.RGBA32, false);

            int totalLength = (int)cx * (int)cy;
            Color[] aColor = new Color[totalLength];

            Vector2 pixelSize = new Vector2(sourceSize.x / cx, sourceSize.y / cy);

            Vector2 sourcePixel;
            for (int i = 0; i < totalLength; i++)
            {
                float x = i % cx;

                float y = Mathf.Floor(i / cx);

                sourcePixel.x = (x / cx) * sourceSize.x;
                sourcePixel.y = (y / cy) * sourceSize.y;

                if (pFilterMode == ImageFilterMode.Nearest)
                {
                    // IMPORTANT! this fixes my rounding errors (pixels being writen at 49.99/50.01)
                    sourcePixel.x = Mathf.Min(Mathf.Round(sourcePixel.x), sourceSize.x - 1);
                    sourcePixel.y = Mathf.Min(Mathf.Round(sourcePixel.y), sourceSize.y - 1);

                    // Row times width plus column, as in the array overload.
                    int index = (int)(sourcePixel.y * sourceSize.x + sourcePixel.x);

                    aColor[i] = aSourceColor[index];
                }
                else if (pFilterMode == ImageFilterMode.Biliner)
                {
                    float x_fraction = sourcePixel.x - Mathf.Floor(sourcePixel.x);
                    float y_fraction = sourcePixel.y - Mathf.Floor(sourcePixel.y);

                    int index_BL = (int)(Mathf.Floor(sourcePixel.y) * sourceSize.x + Mathf.Floor(sourcePixel.x));
                    int index_BR = (int)(Mathf.Floor(sourcePixel.y) * sourceSize.x + Mathf.Min(Mathf.Ceil(sourcePixel.x), sourceSize.x - 1));
                    int index_TL = (int)(Mathf.Min(Mathf.Ceil(sourcePixel.y), sourceSize.y - 1) * sourceSize.x + Mathf.Floor(sourcePixel.x));
                    int index_TR = (int)(Mathf.Min(Mathf.Ceil(sourcePixel.y), sourceSize.y - 1) * sourceSize.x + Mathf.Min(Mathf.Ceil(sourcePixel.x), sourceSize.x - 1));

                    aColor[i] = Color.Lerp(Color.Lerp(aSourceColor[index_BL], aSourceColor[index_BR], x_fraction), Color.Lerp(aSourceColor[index_TL], aSourceColor[index_TR], x_fraction), y_fraction);
                }
                else if (pFilterMode == ImageFilterMode.Average)
                {
                    int startX = (int)Mathf.Max(Mathf.Floor(sourcePixel.x - pixelSize.x * 0.5f), 0);
                    int endX = (int)Mathf.Min(Mathf.Ceil(sourcePixel.x + pixelSize.x * 0.5f), sourceSize.x);
                    int startY = (int)Mathf.Max(Mathf.Floor(sourcePixel.y - pixelSize.y * 0.5f), 0);
                    int endY = (int)Mathf.Min(Mathf.Ceil(sourcePixel.y + pixelSize.y * 0.5f), sourceSize.y);

                    Color outputcolor = new Color();
                    float pixelCount = 0;

                    for (int iterY = startY; iterY < endY; iterY++)
                    {
                        for (int iterX = startX; iterX < endX; iterX++)
                        {
                            outputcolor += aSourceColor[(int)(iterY * sourceSize.x + iterX)];
                            pixelCount += 1;
                        }
                    }

                    aColor[i] = outputcolor / pixelCount;
                }

            }

            outputTexture.SetPixels(aColor);
            outputTexture.Apply();

            return outputTexture;
        }

        // THIS take all screen as texture
        private static Texture2D ScreenShotArea(Vector3 min, Vector3 max)
        {
            // Render target the size of the whole screen, with a 24-bit depth buffer.
            RenderTexture renderTexture = new RenderTexture(Screen.width, Screen.height, 24);

            // Uses a new orthographic camera on each call, destroyed before returning.
            Camera rtCamera = syvelin.Unity.Factory.CreateOrthographicCamera(null, -1, 1.0f);

            Bounds bounds = new Bounds();
            bounds.SetMinMax(min, max);

            // Narrows the camera's viewport rect to where the bounds appear and moves the camera
            // over their center.
            MatchCameraViewportToObjectBounds(rtCamera, bounds);

            //Render
            rtCamera.targetTexture = renderTexture;
            // ReadPixels reads from RenderTexture.active, so this target must be active before the
            // render and the read.
            RenderTexture.active   = renderTexture;
            rtCamera.Render();

            // Sized to the camera's viewport in pixels of the render texture.
            Texture2D outTexture = new Texture2D(rtCamera.pixelWidth, rtCamera.pixelHeight, TextureFormat.RGB24, false);

            // Reads the camera's viewport area from the active render texture.
            outTexture.ReadPixels(rtCamera.pixelRect, 0, 0);
            outTexture.Apply();

            // Unbinds the render texture before releasing it, then destroys it and the temporary
            // camera's game object, so nothing from the call is left behind.
            RenderTexture.active   = null;
            rtCamera.targetTexture = null;
            renderTexture.Release();
            UnityEngine.Object.Destroy(renderTexture);
            UnityEngine.Object.Destroy(rtCamera.gameObject);

            return outTexture;
        }

        /// <summary>
        /// Fits the camera's viewport rect to the span that bounds covers in that camera's
        /// viewport, and places the camera at the center of that span.
        /// </summary>
        private static void MatchCameraViewportToObjectBounds(Camera oCamera, Bounds bounds)
		{
			Rect  viewRect   = oCamera.rect;
			Vector3  position = Vector3.zero;

			const int bMinHor = 1;
			const int bMaxHor = 2;
			const int bMinVer = 4;
			const int bMaxVer = 8;
			const int bHor    = bMinHor | bMaxHor;
			// flags starts as bMask, and any bounds edge found inside 0..1 clears it, so bMask
			// left set means no edge is in view.
			const int bMask   = 24576;

			// Viewport coordinates of the corners as seen by oCamera before its rect is changed.
			Vector3 min = oCamera.WorldToViewportPoint(bounds.min);
			Vector3 max = oCamera.WorldToViewportPoint(bounds.max);

			//InCameraFieldOfView
			int flags = bMask;
			// One bit per edge: max.y and min.y set the two Hor bits, and max.x and min.x set the
			// two Ver bits.
			if (max.y >= 0 && max.y <= 1f)
			{
				flags |= bMaxHor;
				flags &= ~bMask;
			}
			if (min.y >= 0 && min.y <= 1f)
			{
				flags |= bMinHor;
				flags &= ~bMask;
			}
			if (max.x >= 0 && max.x <= 1f)
			{
				flags |= bMaxVer;
				flags &= ~bMask;
			}
			if (min.x >= 0 && min.x <= 1f)
			{
				flags |= bMinVer;
				flags &= ~bMask;
			}

			// Y
			if ((flags & bHor) == bHor)
			{
				// Both edges in view: the rect spans exactly from min.y to max.y. Example: 0.2 and
				// 0.7 give y 0.2 and height 0.5.
				viewRect.height = max.y - min.y;
				viewRect.y      = min.y;
			}
			else if ((flags & bMaxHor) == bMaxHor)
			{
				// Only the upper edge in view: the rect runs from the bottom of the viewport up to
				// it.
				viewRect.y      = 0;
				viewRect.height = max.y;
			}
			else if ((flags & bMinHor) == bMinHor)
			{
				// Only the lower edge in view: the rect runs from it to the top.
				viewRect.y      = min.y;
				viewRect.height = 1.0f - min.y;
			}
			else
			{
				// Neither edge in view: full height.
				viewRect.y      = 0;
				viewRect.height = 1.0f;
			}

			// X
			if ((flags & 12) == 12)
			{
				// Same choice on x; 12 is bMinVer | bMaxVer.
				viewRect.width  = max.x - min.x;
				viewRect.x      = min.x;
			}
			else if ((flags & bMaxVer) == bMaxVer)
			{
				viewRect.x     = 0;
				viewRect.width = max.x;
			}
			else if ((flags & bMinVer) == bMinVer)
			{
				viewRect.x     = min.x;
				viewRect.width = 1.0f - min.x;
			}
			else
			{
				viewRect.x     = 0;
				viewRect.width = 1.0f;
			}

			// Center
			if ((flags & bMask) == bMask)
			{
				// No edge in view: the rect is zero-sized and position stays at the origin.
				viewRect.width = viewRect.height = viewRect.y = viewRect.x = 0;
			}
			else
			{
				// The center of the rect is converted to world space through the camera of
				// Gui.System.mainCamera, not through oCamera; z is then set one unit below the
				// bounds' maximum z.
				position   = Gui.System.mainCamera.camera.GetComponent<Camera>().ViewportToWorldPoint(new Vector3(viewRect.x + (viewRect.width * 0.5f), viewRect.y + (viewRect.height * 0.5f), 0.0f));
				position.z = bounds.max.z - 1f;
			}

			// Set...
			oCamera.rect = viewRect;
			oCamera.transform.position = position;
			// Orthographic size follows the rect height. If the rect ran past the bottom or top,
			// the size is lerped toward 0 by the overhang as a share of the height. Example: y
			// -0.1 and height 0.5 give t 0.2 and size 0.4.
			float scale = 1.0f;
			if (viewRect.y < 0)
			{
				scale = Mathf.Lerp(viewRect.height, 0, -viewRect.y / viewRect.height);
			}
			else if (viewRect.y + viewRect.height > 1)
			{
				scale = Mathf.Lerp(viewRect.height, 0, (viewRect.y - (1 - viewRect.height)) / viewRect.height);
			}
			else
			{
				scale = viewRect.height;
			}

			oCamera.orthographicSize = scale;
		}
    }
}
