/*
 * Collects stateless numeric helpers: a text-based comparison, rounding to a step, range
 * normalization, color packing to and from hex strings and 32-bit integers, random values, a sine
 * table, a gradient lookup, aspect-preserving fitting and an MD5 hex digest. None of the methods
 * share state, and the random helpers draw from Unity's global random generator.
 */
using System;

namespace syvelin.Unity
{
//--------------------------------------------
public class syvelinMathUtility
{
    public enum EOperands
    {
        Equal,
        EqualLower,
        EqualGreather,
        Lower,
        Greather
    }

    //----------------------------------
    //  SimpleLogic
    //----------------------------------
    //  Bool base on equal comparation
    public static bool
    SimpleLogic
    (
        EOperands eOperand,
        object left,
		object right
    )
    {
        bool committed = false;
        
        try     
        {
            switch( eOperand )
            {
                // Compares text forms, so 1 and "1" are equal. Other operands throw, the catch
                // writes the exception to syvelin.Console and false is returned; the same happens
                // when left or right is null.
                case EOperands.Equal: committed = left.ToString() == right.ToString(); break;
                default: { throw new syvelinException(EError.NotImplemented, "Operand " + eOperand + " not implemented"); }
            }
        }
        catch ( Exception e ) { syvelin.Console.WriteLine( e ); }

        return committed;
    }

    //----------------------------------
    //  RoundWithStep
    //----------------------------------
    public static double
    RoundWithStep
    (
        double  val,
        double step,
        int digits = 6
    )
    {
        // Math.Round rejects negative digit counts, so they are clamped to 0.
        if (digits < 0)
        {
            digits = 0;
        }

        double precise_step = System.Math.Round(step, digits);
        double precise_val  = System.Math.Round(val,  digits);

        // Multiple of step nearest to val on the zero side, since the long cast truncates toward
        // zero.
        double mod = System.Math.Round( (long)(precise_val / precise_step) * precise_step, digits);

        double committed = mod;

        double dif = precise_val - mod;
        // Moves one step further from zero when val is at least half a step past that multiple.
        // Example: val 7.3 and step 2 give 6, remainder 1.3 and result 8; val -7.3 gives -8.
        if ( dif >= 0)
        {
            if (dif >= precise_step * 0.5)
            {
                committed = committed + precise_step;
            }
        }
        else
        {
            if (System.Math.Abs(dif) >= precise_step * 0.5)
            {
                committed = committed + (-precise_step);
            }
        }

        return committed;
    }

    //----------------------------------
	public static double
	NormalizedValueInRange
	(
		double value,
		double min,
		double max
	)
	{
		// No clamping: 5 in 0..10 gives 0.5 and 15 gives 1.5. Equal min and max divide by zero.
		return (value - min) / (max - min);
	}
	
    //----------------------------------
	public static float
	NormalizedValueInRange
	(
		float value,
		float min,
		float max
	)
	{
		return (value - min) / (max - min);
	}

    //----------------------------------
    public static UnityEngine.Color
	ColorFromHex
    (
	    string strColor = "11223344"
    )
    {
        UnityEngine.Color committed;
        // Read as RRGGBBAA; shorter strings act as if left-padded with zeros, so "FF" sets only
        // alpha to 255. Example: "FF000080" gives red 255 and alpha 128.
        Int32 rgba = Int32.Parse(strColor, System.Globalization.NumberStyles.HexNumber);
        committed = new UnityEngine.Color32((byte)((rgba >> 24) & 0xFF), (byte)((rgba >> 16) & 0xFF), (byte)((rgba >> 8) & 0xFF), (byte)((rgba >> 0) & 0xFF));
        return committed;
    }

	//----------------------------------
	public static string
	ColorToHex
	(
		UnityEngine.Color32 color
	)
	{
		// Inverse of ColorFromHex: uppercase RRGGBBAA, two digits per channel.
		return color.r.ToString("X2") + color.g.ToString("X2") + color.b.ToString("X2") + color.a.ToString("X2");
	}

    //----------------------------------
    public static UnityEngine.Color
    ColorFromUint32
    (
        UInt32 color
    )
    {
        // Byte order differs from the hex form: red is the lowest byte and alpha the highest.
        // Example: 0xFF000080 gives red 128 and alpha 255.
        return new UnityEngine.Color32((byte)((color >> 0) & 0xFF), (byte)((color >> 8) & 0xFF), (byte)((color >> 16) & 0xFF), (byte)((color >> 24) & 0xFF));
    }

	//----------------------------------
	public static UInt32
	ColorUint32FromColor
	(
		UnityEngine.Color32 color
	)
	{
		// Packs in the same byte order that ColorFromUint32 reads.
		return ((UInt32) (color.r << 0)) | ((UInt32)(color.g << 8)) | ((UInt32)(color.b << 16)) | ((UInt32)(color.a << 24));
	}

    //----------------------------------
    public static UnityEngine.Color
    CreateRandomColor
    (
        bool bNoAlpha = false
    )
    {
        return new UnityEngine.Color
        (
            UnityEngine.Random.Range(0.0f, 1.0f),
            UnityEngine.Random.Range(0.0f, 1.0f),
            UnityEngine.Random.Range(0.0f, 1.0f),
            bNoAlpha ? 1.0f : UnityEngine.Random.Range(0.0f, 1.0f)
        );
    }

    //----------------------------------
    public static float[]
    CreateWave
    (
        int count,
        int waves = 1
    )
    {
        float[] committed = new float[count];
        
        // Each wave covers half a sine period across count / waves samples. Example: count 4 and
        // waves 1 give 0, 0.71, 1, 0.71.
        float         step = UnityEngine.Mathf.PI / ( ( float ) count / ( float ) waves );
        for( int i = 0; i < count; i ++ ) committed[i] = UnityEngine.Mathf.Sin( i * step );
        
        return committed;
    }

    //----------------------------------
    public static float
    CreateRandom
    (
        float min, 
        float max
    )
    {
        return UnityEngine.Random.Range(min, max);
    }

    //----------------------------------
    public static int
    CreateRandom
    (
        int min, 
        int max
    )
    {
        // Unity's integer Range excludes max, while the float overload includes it.
        return UnityEngine.Random.Range(min, max);
    }

    //----------------------------------
    public static UnityEngine.Color Gradient
    (
        UnityEngine.Color[] colors,
        float[]             ranges,
        float               delta
    )
    {
        // ranges holds pairs, and colors is indexed with the same i, so colors[i] and colors[i+1]
        // belong to the pair starting at i. Example: ranges 0, 0.5, 0.5, 1 and delta 0.75 blend
        // colors[2] toward colors[3] halfway.
        for( int i = 0; i < ranges.Length; i += 2 )
        {
            int next = i + 1;

            if( delta >= ranges[i] && delta <= ranges[next] ) 
            {
                return UnityEngine.Color.Lerp( colors[i], colors[next], NormalizedValueInRange( delta, ranges[i], ranges[next]) ); 
            }
        }

        // When no pair holds delta, the last color is returned.
        return colors[colors.Length - 1];
    }

	//----------------------------------
	// Result is always <= size pass
	public static UnityEngine.Vector3
	LetterBox
	(
		UnityEngine.Vector3 container,
		UnityEngine.Vector3 content
	)
	{
		float w = container.x;
		float h = container.y;

		float cw = content.x;
		float ch = content.y;

		float cnt = cw / ch;

		// Shrinks width first, then height, keeping the aspect ratio; content that already fits is
		// returned unscaled. Example: 200 by 100 into 100 by 50 gives 100 by 50.
		if( cw > w )
		{
			cw = w; 
			ch = cw / cnt;
		}
		
		if( ch > h )
		{
			cnt = cw / ch;		
			
			ch = h;
			cw = ch * cnt;
		}

		return new UnityEngine.Vector3(cw, ch, 0);
	}

	//----------------------------------
	// Result is always 1.0 on major axis, and <1.0 on minor axis
	public static UnityEngine.Vector3
	LetterBoxNormalized
	(
		UnityEngine.Vector3 container,
		UnityEngine.Vector3 content
	)
	{
		UnityEngine.Vector3 normContent = container;
		UnityEngine.Vector3 scale    	= UnityEngine.Vector3.one;

		normContent.x /= content.x;
		normContent.y /= content.y;

		// Compares per-axis room and shrinks the axis that has more of it. Example: container 200
		// by 100 and content 100 by 100 give 0.5, 1, 1.
		float ratio = normContent.x  / normContent.y;

		if( ratio >= 1.0f ) scale.x /= ratio;
		else 				scale.y *= ratio;

		return scale;
	}

	//------------
	//https://stackoverflow.com/questions/11454004/calculate-a-md5-hash-from-a-string/24031467#24031467
    public static string
    CalculateMD5Hash
    (
        string input
    )
    {
	    // step 1, calculate MD5 hash from input
	    System.Security.Cryptography.MD5 md5  = System.Security.Cryptography.MD5.Create();
	    // ASCII encoding turns characters outside ASCII into '?', so such inputs can share a hash.
	    byte[] inputBytes = System.Text.Encoding.ASCII.GetBytes(input);
	    byte[] hash       = md5.ComputeHash(inputBytes);
	
	    // step 2, convert byte array to hex string
	    System.Text.StringBuilder sb = new System.Text.StringBuilder();
	    // The 16 digest bytes become 32 uppercase hex characters.
	    for (int i = 0; i < hash.Length; i++) sb.Append(hash[i].ToString("X2"));

	    return sb.ToString();
    }
};
}
