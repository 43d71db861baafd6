/*
 * Base for importers that read the file at a path into an SISettings.Site; subclasses give the
 * name shown by ToString and the file filter.
 */
namespace Lorletor.SI.Config
{
    public abstract class FileImport
    {
        protected readonly string mCompany;
        protected readonly string mProduct;

        public FileImport(string company, string product)
        {
            mCompany = company;
            mProduct = product;
        }

        public override string ToString()
        {
            return Name;
        }

        public abstract string Name { get; }
        public abstract string FileFilter { get; }
        public abstract SISettings.Site Import(string path);
    }
}
