// Stand-in for the LiveCharts package (namespace LiveCharts): only the members that 014 uses. Not the real library.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace LiveCharts
{
    /// <summary>Values of one series.</summary>
    public interface IChartValues : IList
    {
    }

    /// <summary>Typed values of one series.</summary>
    public class ChartValues<T> : ObservableCollection<T>, IChartValues
    {
    }

    /// <summary>A series drawn by a chart.</summary>
    public interface ISeriesView
    {
        string Title { get; set; }

        IChartValues Values { get; set; }
    }

    /// <summary>The series of a chart.</summary>
    public class SeriesCollection : ObservableCollection<ISeriesView>
    {
    }

    /// <summary>One value of a series as the chart placed it.</summary>
    public class ChartPoint
    {
        public object Instance { get; set; }

        public double X { get; set; }

        public double Y { get; set; }
    }

    /// <summary>Which points a tooltip shows.</summary>
    public enum TooltipSelectionMode
    {
        Auto,
        OnlySender,
        SharedXValues,
        SharedYValues
    }

    /// <summary>Global mappers: how a value of type T becomes a point.</summary>
    public static class Charting
    {
        private static readonly Dictionary<Type, object> mappers = new Dictionary<Type, object>();

        public static void For<T>(object config)
        {
            mappers[typeof(T)] = config;
        }

        /// <summary>Point of the value at this index, through the mapper given for its type (index and 0 without one).</summary>
        public static ChartPoint GetPoint(object instance, int index)
        {
            object config;
            var mapper = instance != null && mappers.TryGetValue(instance.GetType(), out config) ? config as Configurations.IPointMapper : null;
            if (mapper != null)
            {
                return mapper.Map(instance, index);
            }
            double y = instance is IConvertible ? Convert.ToDouble(instance) : 0;
            return new ChartPoint { Instance = instance, X = index, Y = y };
        }
    }
}

namespace LiveCharts.Configurations
{
    /// <summary>Maps an untyped value to a point.</summary>
    public interface IPointMapper
    {
        ChartPoint Map(object instance, int index);
    }

    /// <summary>Mapper of a value to X and Y.</summary>
    public class CartesianMapper<T> : IPointMapper
    {
        private Func<T, int, double> x = (value, index) => index;
        private Func<T, double> y = value => 0;

        public CartesianMapper<T> X(Func<T, int, double> predicate)
        {
            x = predicate;
            return this;
        }

        public CartesianMapper<T> Y(Func<T, double> predicate)
        {
            y = predicate;
            return this;
        }

        public ChartPoint Map(object instance, int index)
        {
            T value = (T)instance;
            return new ChartPoint { Instance = instance, X = x(value, index), Y = y(value) };
        }
    }

    public static class Mappers
    {
        public static CartesianMapper<T> Xy<T>()
        {
            return new CartesianMapper<T>();
        }
    }
}
