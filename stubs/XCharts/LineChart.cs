// Stand-in for XCharts' LineChart and its data classes (series, axes, legend; it keeps the data, no drawing).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace XCharts
{
    public enum SerieType { Line }
    public enum LineType { Normal, Smooth }

    [Serializable]
    public class Location
    {
        public float bottom;
        public static Location defaultBottom => new Location { bottom = 30 };
    }

    [Serializable]
    public class Legend
    {
        public bool show = true;
        public Location location = Location.defaultBottom;
    }

    [Serializable]
    public class XAxis
    {
        public int splitNumber = 5;
        public List<string> data = new List<string>();
        public void ClearData() { data.Clear(); }
    }

    [Serializable]
    public class SerieData
    {
        public string name;
        public List<float> data = new List<float>();
    }

    [Serializable]
    public class Serie
    {
        public SerieType type;
        public string name;
        public LineType lineType;
        public List<SerieData> data = new List<SerieData>();
    }

    [Serializable]
    public class Series
    {
        public List<Serie> list = new List<Serie>();
        public Serie GetSerie(int index) { return index >= 0 && index < list.Count ? list[index] : null; }

        public float GetCurrData(int serieIndex, int dataIndex)
        {
            var serie = GetSerie(serieIndex);
            if (serie == null || dataIndex < 0 || dataIndex >= serie.data.Count || serie.data[dataIndex].data.Count < 2) return 0;
            return serie.data[dataIndex].data[1];
        }
    }

    public class LineChart : MonoBehaviour
    {
        public List<XAxis> xAxes = new List<XAxis> { new XAxis() };
        public Series series = new Series();
        public Legend legend = new Legend();
        // The client's hook: maps a value to its slot on the value axis.
        [NonSerialized] public Func<float, float> GetIndexAction;

        public void RemoveData()
        {
            series.list.Clear();
            foreach (var axis in xAxes) axis.ClearData();
        }

        public Serie AddSerie(SerieType type, string serieName = null)
        {
            var serie = new Serie { type = type, name = serieName };
            series.list.Add(serie);
            return serie;
        }

        public void AddXAxisData(string category, int xAxisIndex = 0) { xAxes[xAxisIndex].data.Add(category); }

        public SerieData AddData(int serieIndex, float data, string dataName = null)
        {
            var serie = series.GetSerie(serieIndex);
            if (serie == null) return null;
            var serieData = new SerieData { name = dataName };
            serieData.data.Add(serie.data.Count);
            serieData.data.Add(data);
            serie.data.Add(serieData);
            return serieData;
        }
    }
}
