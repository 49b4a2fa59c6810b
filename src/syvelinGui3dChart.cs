/*
 * Unity component that owns a chart controller, set up in Awake and torn down in OnDestroy. It
 * holds a scale-in coroutine and demo fillers for column, area-line and line charts. Each demo
 * follows the same order: set min and max, the chart type and the background colour, then load
 * data into meshChart. meshChart.Update runs before the controller's Update, which then presents
 * the rebuilt mesh.
 */
using System;
using syvelin.Unity;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class syvelinGui3dChart : MonoBehaviour
{
	public syvelinIGui3dChartController syvelinController
	{
		get
		{
			return this._controller;
		}
	}
	private void Awake()
	{
		base.useGUILayout = false;
		this._controller.onAwake(base.gameObject);
	}
	private void OnDestroy()
	{
		this._controller.onDestroy();
	}
	private void Start()
	{
	}
	private void Update()
	{
	}
	private void OnEnable()
	{
	}
	private void OnDisable()
	{
	}
	/// <summary>
	/// Scales the chart from 0 to 1 over fadeTime with an exponential ease-out, refreshing the
	/// controller every frame. After the loop it forces scale to exactly 1, so the last frame's
	/// overshoot or shortfall never remains.
	/// </summary>
	private IEnumerator co_show()
	{
		float time = 0f;
		while (time < syvelinGui3dSystem.fadeTime)
		{
			time += Time.deltaTime;
			float value = time / syvelinGui3dSystem.fadeTime;
			this._controller.scale = Mathf.Lerp(0f, 1f, syvelinAnimatorEase.OutExpo(0f, 1f, value));
			this._controller.Update();
			yield return null;
		}
		this._controller.scale = 1f;
		this._controller.Update();
		yield return null;
		yield break;
	}
	private void demo_load_column_json()
	{
		// Inline JSON with chart name, type, min and max as strings, a background rgba hex, and 15
		// bars. Each bar has width w, spacing s, three step heights and three step colours.
		string text = "{\t\"name\":\"Random from file\",\t\"type\":\"column\",\t\"min\":\"0\",\t\"max\":\"2\",\t\"rgba\":\"FF00FF22\",\t\"bars\":[\t  { \"w\":\"0.1\", \"s\":\"0.01\" , \"steps\":[ \"0.1\",\"0.01\",\"0.1\" ], \"rgba\":[ \"FF0000FF\",\"00FF00FF\",\"0000FFFF\" ] },\t  { \"w\":\"0.1\", \"s\":\"0.02\" , \"steps\":[ \"0.1\",\"0.02\",\"0.2\" ], \"rgba\":[ \"FF0000EE\",\"00FF00EE\",\"0000FFEE\" ] },\t  { \"w\":\"0.1\", \"s\":\"0.03\" , \"steps\":[ \"0.1\",\"0.03\",\"0.3\" ], \"rgba\":[ \"FF0000DD\",\"00FF00DD\",\"0000FFDD\" ] },\t  { \"w\":\"0.1\", \"s\":\"0.04\" , \"steps\":[ \"0.1\",\"0.04\",\"0.4\" ], \"rgba\":[ \"FF0000CC\",\"00FF00CC\",\"0000FFCC\" ] },\t  { \"w\":\"0.1\", \"s\":\"0.05\" , \"steps\":[ \"0.1\",\"0.05\",\"0.5\" ], \"rgba\":[ \"FF0000BB\",\"00FF00BB\",\"0000FFBB\" ] },\t  { \"w\":\"0.1\", \"s\":\"0.06\" , \"steps\":[ \"0.1\",\"0.06\",\"0.6\" ], \"rgba\":[ \"FF0000AA\",\"00FF00AA\",\"0000FFAA\" ] },\t  { \"w\":\"0.1\", \"s\":\"0.07\" , \"steps\":[ \"0.1\",\"0.07\",\"0.7\" ], \"rgba\":[ \"FF000099\",\"00FF0099\",\"0000FF99\" ] },\t  { \"w\":\"0.1\", \"s\":\"0.08\" , \"steps\":[ \"0.1\",\"0.08\",\"0.8\" ], \"rgba\":[ \"FF000088\",\"00FF0088\",\"0000FF88\" ] },\t  { \"w\":\"0.1\", \"s\":\"0.09\" , \"steps\":[ \"0.1\",\"0.09\",\"0.9\" ], \"rgba\":[ \"FF000077\",\"00FF0077\",\"0000FF77\" ] },\t  { \"w\":\"0.1\", \"s\":\"0.10\" , \"steps\":[ \"0.1\",\"0.10\",\"1.0\" ], \"rgba\":[ \"FF000066\",\"00FF0066\",\"0000FF66\" ] },\t  { \"w\":\"0.1\", \"s\":\"0.11\" , \"steps\":[ \"0.1\",\"0.11\",\"1.1\" ], \"rgba\":[ \"FF000055\",\"00FF0055\",\"0000FF55\" ] },\t  { \"w\":\"0.1\", \"s\":\"0.12\" , \"steps\":[ \"0.1\",\"0.12\",\"1.2\" ], \"rgba\":[ \"FF000044\",\"00FF0044\",\"0000FF44\" ] },\t  { \"w\":\"0.1\", \"s\":\"0.13\" , \"steps\":[ \"0.1\",\"0.13\",\"1.3\" ], \"rgba\":[ \"FF000033\",\"00FF0033\",\"0000FF33\" ] },\t  { \"w\":\"0.1\", \"s\":\"0.14\" , \"steps\":[ \"0.1\",\"0.14\",\"1.4\" ], \"rgba\":[ \"FF000022\",\"00FF0022\",\"0000FF22\" ] },\t  { \"w\":\"0.1\", \"s\":\"0.15\" , \"steps\":[ \"0.1\",\"0.15\",\"1.5\" ], \"rgba\":[ \"FF000011\",\"00FF0011\",\"0000FF11\" ] }\t]}";
		try
		{
			Dictionary<string, object> dictionary = fastJSON.JSON.Parse(text) as Dictionary<string, object>;
			if (dictionary != null)
			{
				// Column is the default, so a type other than "column" or "arealine" still draws
				// as columns.
				EChartType type = EChartType.Column;
				string typeName = dictionary["type"].ToString();
				if (typeName.Equals("column"))
				{
					type = EChartType.Column;
				}
				else if (typeName.Equals("arealine"))
				{
					type = EChartType.AreaLine;
				}
				// All numbers are stored as strings and are parsed with the invariant culture, so
				// "0.1" reads the same under locales that use a comma as the decimal separator.
				this._controller.min = float.Parse(dictionary["min"].ToString(), CultureInfo.InvariantCulture);
				this._controller.max = float.Parse(dictionary["max"].ToString(), CultureInfo.InvariantCulture);
				this._controller.backgroundColor = syvelinMathUtility.ColorFromHex(dictionary["rgba"].ToString());
				this._controller.meshChart.eType = type;
				List<object> bars = dictionary["bars"] as List<object>;
				int count = bars.Count;
				// SetBars sizes the chart before SetBarProperties and SetBarStepProperties address
				// bars by index i and steps by index j.
				this._controller.meshChart.SetBars(count);
				for (int i = 0; i < count; i++)
				{
					Dictionary<string, object> bar = bars[i] as Dictionary<string, object>;
					List<object> steps = bar["steps"] as List<object>;
					List<object> stepColors = bar["rgba"] as List<object>;
					// Step count comes from the steps list, and the rgba list is indexed with the
					// same j, so each bar's colour list must be at least as long as its steps.
					int stepCount = steps.Count;
					this._controller.meshChart.SetBarProperties(i, float.Parse(bar["w"].ToString(), CultureInfo.InvariantCulture), float.Parse(bar["s"].ToString(), CultureInfo.InvariantCulture), stepCount);
					for (int j = 0; j < stepCount; j++)
					{
						this._controller.meshChart.SetBarStepProperties(i, j, float.Parse(steps[j].ToString(), CultureInfo.InvariantCulture), syvelinMathUtility.ColorFromHex(stepColors[j].ToString()));
					}
				}
				this._controller.meshChart.Update();
				this._controller.Update();
			}
		}
		catch (Exception message)
		{
			// Any failure is logged and leaves the chart as far as it got: a missing key, a failed
			// cast that leaves a null list, or a malformed number.
			syvelin.Console.WriteLine(message);
		}
	}
	/// <summary>
	/// Builds count random points. The first point is fixed at (0, 1, 0), the second's x is random
	/// in 0..1, and each later x grows by another random 0..1, so x never decreases. Count must be
	/// at least 1, or writing points[0] fails.
	/// </summary>
	private void demo_arealine(int count = 1440)
	{
		Vector3[] points = new Vector3[count];
		points[0] = Vector3.zero;
		points[0].y = 1f;
		float x = UnityEngine.Random.Range(0f, 1f);
		for (int i = 1; i < count; i++)
		{
			points[i].x = x;
			points[i].y = UnityEngine.Random.Range(0f, 1f);
			points[i].z = 0f;
			x += UnityEngine.Random.Range(0f, 1f);
		}
		this._controller.backgroundColor = Color.blue * 0.5f;
		this._controller.meshChart.eType = EChartType.AreaLine;
		this._controller.min = 0f;
		this._controller.max = 1f;
		this._controller.meshChart.SetAreaLine(points, Color.white);
		this._controller.meshChart.Update();
		this._controller.Update();
	}
	/// <summary>
	/// Requests count+1 wave samples and skips index 0, so point i has x = i and y = wave[i+1].
	/// </summary>
	private void demo_arealine_wave(int count = 100)
	{
		float[] wave = syvelinMathUtility.CreateWave(count + 1, 2);
		Vector3[] points = new Vector3[count];
		for (int i = 0; i < count; i++)
		{
			points[i].x = (float)i;
			points[i].y = wave[i + 1];
			points[i].z = 0f;
		}
		this._controller.backgroundColor = Color.blue * 0.5f;
		this._controller.meshChart.eType = EChartType.AreaLine;
		this._controller.min = 0f;
		this._controller.max = 1f;
		this._controller.meshChart.SetAreaLine(points, Color.white);
		this._controller.meshChart.Update();
		this._controller.Update();
	}
	/// <summary>
	/// Alternates y between 1 and -1 along x = 0, 1, 2 …; the default of 10 gives 5 points at y 1
	/// and 5 at y -1. The min and max stay at 0 and 1.
	/// </summary>
	private void demo_arealine_saw(int count = 10)
	{
		Vector3[] points = new Vector3[count];
		for (int i = 0; i < count; i++)
		{
			if (i % 2 == 0)
			{
				points[i] = new Vector3((float)i, 1f, 0f);
			}
			else
			{
				points[i] = new Vector3((float)i, -1f, 0f);
			}
		}
		this._controller.backgroundColor = Color.red * 0.5f;
		this._controller.meshChart.eType = EChartType.AreaLine;
		this._controller.min = 0f;
		this._controller.max = 1f;
		this._controller.meshChart.SetAreaLine(points, Color.white);
		this._controller.meshChart.Update();
		this._controller.Update();
	}
	/// <summary>
	/// Bar i gets i+1 steps, so the flat step arrays grow to bars*(bars+1)/2 entries: 16290 for the
	/// default of 180. Each bar's width and following space are both 1/(bars*2), so 180 bars with
	/// their spaces span 1.
	/// </summary>
	private void demo_ramdom(int bars = 180)
	{
		int[] barsSteps = new int[bars];
		float[] spacesBetweenBars = new float[bars];
		float[] widthBars = new float[bars];
		float[] barsStepsHeight = new float[0];
		Color[] barsStepsColors = new Color[0];
		float barWidth = 1f / ((float)bars * 2f);
		int firstStep = 0;
		for (int i = 0; i < bars; i++)
		{
			spacesBetweenBars[i] = (widthBars[i] = barWidth);
			barsSteps[i] = i + 1;
			// Both flat arrays are grown bar by bar, and firstStep marks where the current bar's
			// steps start in them.
			Array.Resize<float>(ref barsStepsHeight, barsStepsHeight.Length + barsSteps[i]);
			Array.Resize<Color>(ref barsStepsColors, barsStepsHeight.Length + barsSteps[i]);
			for (int j = 0; j < barsSteps[i]; j++)
			{
				barsStepsHeight[firstStep + j] = syvelinMathUtility.CreateRandom(0.05f, 0.4f);
				barsStepsColors[firstStep + j] = syvelinMathUtility.CreateRandomColor(false);
				// Random colours are forced opaque.
				barsStepsColors[firstStep + j].a = 1f;
			}
			firstStep += barsSteps[i];
		}
		this._controller.min = 0f;
		this._controller.max = 1f;
		this._controller.meshChart.eType = EChartType.Column;
		this._controller.meshChart.SetColumn(bars, barsSteps, spacesBetweenBars, widthBars, barsStepsHeight, barsStepsColors);
		// Multiplying black by 0 gives a colour whose channels and alpha are all 0.
		this._controller.backgroundColor = Color.black * 0f;
		this._controller.meshChart.Update();
		this._controller.Update();
	}
	/// <summary>
	/// Each bar gets two steps of the same wave height, black then the skin's selection colour.
	/// Wave index 0 is skipped as in the area-line wave demo.
	/// </summary>
	private void demo_wave(int bars = 365)
	{
		this._controller.min = 0f;
		this._controller.max = 1f;
		this._controller.meshChart.eType = EChartType.Column;
		this._controller.meshChart.SetBars(bars);
		float[] wave = syvelinMathUtility.CreateWave(bars + 1, 2);
		for (int i = 0; i < bars; i++)
		{
			this._controller.meshChart.SetBarProperties(i, 0.1f, 0.01f, 2);
			this._controller.meshChart.SetBarStepProperties(i, 0, wave[i + 1], Color.black);
			this._controller.meshChart.SetBarStepProperties(i, 1, wave[i + 1], syvelinGui3dSystem.skin.selectionColor);
		}
		this._controller.backgroundColor = Color.white * 0.5f;
		this._controller.meshChart.Update();
		this._controller.Update();
	}
	/// <summary>
	/// Draws a line through count wave samples, x = i, with a random opaque colour per point.
	/// </summary>
	private void demo_line(int count = 100)
	{
		float[] wave = syvelinMathUtility.CreateWave(count + 1, 2);
		Vector3[] points = new Vector3[count];
		Color[] colors = new Color[count];
		for (int i = 0; i < count; i++)
		{
			points[i].x = (float)i;
			points[i].y = wave[i + 1];
			points[i].z = 0f;
			colors[i] = syvelinMathUtility.CreateRandomColor(false);
			colors[i].a = 1f;
		}
		this._controller.backgroundColor = Color.black;
		this._controller.meshChart.eType = EChartType.Line;
		this._controller.min = 0f;
		this._controller.max = 1f;
		this._controller.meshChart.SetLine(points, colors);
		this._controller.meshChart.Update();
		this._controller.Update();
	}
	/// <summary>
	/// Created with the component, so the property never returns null, even before Awake.
	/// </summary>
	private syvelinGui3dChartController _controller = new syvelinGui3dChartController();
}
