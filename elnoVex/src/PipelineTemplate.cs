namespace elnoVex
{
    using System;

    /// <summary>
    /// The decoder pipeline a stream is processed by, sent with a video or audio add as XML that names the template.
    /// The unit holds the pipelines; the template names which one to build.
    /// </summary>
    public abstract class PipelineTemplate
    {
        protected PipelineTemplate(string name)
        {
            this.Name = name;
        }

        public string Name { get; }

        /// <summary>The kind of pipeline, as the unit knows it.</summary>
        protected abstract string Kind { get; }

        public string getXMLString() => new System.Xml.Linq.XElement("pipeline", new System.Xml.Linq.XAttribute("template", this.Kind),
            new System.Xml.Linq.XAttribute("name", this.Name)).ToString(System.Xml.Linq.SaveOptions.DisableFormatting);

        /// <summary>The template of a kind by its name: "evo", "optera", or any other for the default.</summary>
        public static PipelineTemplate getPipelineTemplateObject(string name)
        {
            switch ((name ?? string.Empty).ToLowerInvariant())
            {
                case "evo":
                    return new PipelineTemplateEvo(name);
                case "optera":
                    return new PipelineTemplateOptera(name);
                default:
                    return new PipelineTemplateDefault(name);
            }
        }
    }

    public class PipelineTemplateDefault : PipelineTemplate
    {
        public PipelineTemplateDefault(string name) : base(name)
        {
        }

        protected override string Kind => "default";
    }

    /// <summary>The pipeline of Evolution panoramic cameras (dewarping on the unit).</summary>
    public class PipelineTemplateEvo : PipelineTemplate
    {
        public PipelineTemplateEvo(string name) : base(name)
        {
        }

        protected override string Kind => "evo";
    }

    /// <summary>The pipeline of Optera panoramic cameras.</summary>
    public class PipelineTemplateOptera : PipelineTemplate
    {
        public PipelineTemplateOptera(string name) : base(name)
        {
        }

        protected override string Kind => "optera";
    }
}
