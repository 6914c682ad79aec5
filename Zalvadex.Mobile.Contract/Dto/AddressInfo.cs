/*
 * Stores an address as country, region, city and street objects plus two dash-separated lines, and
 * checks and formats it for display and search. Line1 holds three fields, read as house, building
 * and apartment. Line2 holds two fields, read as entrance and floor. IsEnoughToSearch and
 * IsComplete check these field counts. ToShowableString, ToSearchString and
 * ToSearchExecutivesString build strings from the fields, and all but the executives string
 * shorten street names through FormatStreetRus.
 */
using System;
using Newtonsoft.Json;

namespace Zalvadex.Mobile.Contract.Dto
{
    public class AddressInfo
    { 
        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("country")] 
        public CountryInfo Country { get; set; } 

        [JsonProperty("region")]
        public RegionInfo Region { get; set; } 

        [JsonProperty("city")] 
        public CityInfo City { get; set; } 

        [JsonProperty("street")] 
        public StreetInfo Street { get; set; }

        [JsonProperty("line1")] 
        public string Line1 { get; set; } 

        [JsonProperty("line2")] 
        public string Line2 { get; set; }
 
        [JsonProperty("primary")]
        public bool Primary { get; set; }


        /// <summary>
        /// Sets empty names and the bare delimiter layout so later methods can dereference Country,
        /// City and Street. "--" splits into three empty fields and "-" into two. Region stays
        /// null.
        /// </summary>
        public AddressInfo()
        {
            Country = new CountryInfo() { Name = "" };
            City = new CityInfo() { Name = "" };
            Street = new StreetInfo() { Name = "" };

            Line1 = "--";
            Line2 = "-";
        }

        /// <summary>
        /// Any argument that is not an AddressInfo falls back to reference equality. Names and
        /// lines are compared ordinally and case-sensitively, and Id, Region and Primary are
        /// ignored. Country, City and Street must be non-null on both objects, and this object's
        /// names and lines must be non-null too, because they are dereferenced directly.
        /// </summary>
        public override bool Equals(object obj)
        {
            var address1 = obj as AddressInfo;
            if (address1 == null)
                return base.Equals(obj);

            bool countryEquals = this.Country.Name.Equals(address1.Country.Name);
            bool cityEquals = this.City.Name.Equals(address1.City.Name);
            bool streetEquals = this.Street.Name.Equals(address1.Street.Name);
            bool line1Equals = this.Line1.Equals(address1.Line1);
            bool line2Equals = this.Line2.Equals(address1.Line2);
            return countryEquals && cityEquals && streetEquals && line1Equals && line2Equals;
        }

        public override int GetHashCode()
        {
            // Concatenates the same five values that Equals compares, so equal addresses get equal
            // hashes. Null parts become empty strings.
            return (Country?.Name + City?.Name + Street?.Name + Line1 + Line2).GetHashCode();
        }

        public bool IsEnoughToSearch()
        {
            if (string.IsNullOrWhiteSpace(Country?.Name) ||
                string.IsNullOrWhiteSpace(City?.Name) ||
                string.IsNullOrWhiteSpace(Street?.Name) ||
                string.IsNullOrWhiteSpace(Line1))
                return false;

            // Line1 must split into exactly three fields, and the first must not be blank. "12--"
            // passes, while "--" and "12" fail. Line2 is not checked.
            var fields1 = Line1.Split("-".ToCharArray());

            if (fields1.Length != 3)
                return false;

            if (string.IsNullOrWhiteSpace(fields1[0]))
                return false;

            return true;
        }

        public bool IsComplete()
        {
            bool isFull = !string.IsNullOrWhiteSpace(Country?.Name) && !string.IsNullOrWhiteSpace(City?.Name) && !string.IsNullOrWhiteSpace(Street?.Name) &&
                          !string.IsNullOrWhiteSpace(Line1) && !string.IsNullOrWhiteSpace(Line2);

            if (!isFull)
                return false;

            var fields1 = Line1.Split("-".ToCharArray());
            // RemoveEmptyEntries makes "2-" yield one entry, which fails, while "2-5" yields two.
            // Line1 "12--45" passes, because only the building field may be empty.
            var fields2 = Line2.Split("-".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);

            return isFull && fields1.Length == 3 && !string.IsNullOrWhiteSpace(fields1[0]) && !string.IsNullOrWhiteSpace(fields1[2]) && fields2.Length == 2;
        }

        public string ToShowableString()
        {
            // A null line, or one with the wrong field count, leaves all of that line's parts
            // null, so they drop out of the result.
            var line1Fields = Line1?.Split("-".ToCharArray(), StringSplitOptions.None);
            var line2Fields = Line2?.Split("-".ToCharArray(), StringSplitOptions.None);

            bool badLine1Fields = line1Fields == null || line1Fields.Length != 3;
            bool badLine2Fields = line2Fields == null || line2Fields.Length != 2;
 
            var houseNumber = badLine1Fields ? null : Line1.Split("-".ToCharArray(), StringSplitOptions.None)[0];
            var buildingNumber = badLine1Fields ? null : Line1.Split("-".ToCharArray(), StringSplitOptions.None)[1];
            var apartmentNumber = badLine1Fields ? null : Line1.Split("-".ToCharArray(), StringSplitOptions.None)[2];

            var entrance = badLine2Fields ? null : Line2.Split("-".ToCharArray(), StringSplitOptions.None)[0];
            var floor = badLine2Fields ? null : Line2.Split("-".ToCharArray(), StringSplitOptions.None)[1];

            var line1String = !string.IsNullOrEmpty(houseNumber) ? houseNumber : "";
            // Entrance and floor are appended only after a house number. For example, Line1
            // "12-3-45" with Line2 "2-5" gives "12к3-45, п.2, эт.5".
            if (!string.IsNullOrEmpty(line1String))
            {
                if (!string.IsNullOrEmpty(buildingNumber))
                    line1String = line1String + "к" + buildingNumber;
                if (!string.IsNullOrEmpty(apartmentNumber))
                    line1String = line1String + "-" + apartmentNumber;

                if (!string.IsNullOrEmpty(entrance))
                    line1String = line1String + ", п." + entrance;
                if (!string.IsNullOrEmpty(floor))
                    line1String = line1String + ", эт." + floor;
            }

            var line0String = FormatStreetRus(Street.Name);

            // When there is no street, a blank country returns City.Name as it is. Country plus
            // city gives "Country, City", and a country alone gives an empty string.
            if (string.IsNullOrWhiteSpace(line0String))
            {
                line0String = Country.Name;
                if (string.IsNullOrWhiteSpace(line0String))
                    return City.Name;

                if (!string.IsNullOrWhiteSpace(City.Name))
                    return line0String + ", " + City.Name;

                return "";
            }

            // For example, city "Москва", street "улица Садовая" and the lines above give "Москва,
            // ул. Садовая 12к3-45, п.2, эт.5".
            if (!string.IsNullOrWhiteSpace(houseNumber) )
                line0String = line0String + " " + line1String;

            if (!string.IsNullOrWhiteSpace(City.Name))
                line0String = City.Name + ", " + line0String;
              
            return line0String;
        }

        public string FormatStreetRus(string streetName)
        {
            // The replacement is case-sensitive, so "проспект Мира" becomes "пр. Мира". A null
            // name stays null.
            return streetName?.Replace("улица", "ул.")?.Replace("проспект", "пр.");
        }

        public string ToSearchString()
        {
            var line1Fields = Line1?.Split("-".ToCharArray(), StringSplitOptions.None);
            var line1String = "";
            // A single field takes all of Line1. Two or more fields take the first field, plus "к"
            // and the second field when that is non-empty, and drop the apartment. So "12-3-45"
            // gives "12к3" and "12--" gives "12". A null Line1 leaves the house part empty, and
            // null names become empty in the space-separated result.
            if (line1Fields?.Length == 1)
            {
               line1String = line1Fields[0];
            }
            else if (line1Fields?.Length > 1)
            {
                line1String = line1Fields[0] + (string.IsNullOrEmpty(line1Fields[1]) ? "" : "к" + line1Fields[1]);
            }
            
            return
                Country?.Name + " " +
                City?.Name + " " +
                FormatStreetRus(Street?.Name) + " " +
                line1String;
        }

        public string ToSearchExecutivesString()
        {
            var line1Fields = Line1?.Split("-".ToCharArray(), StringSplitOptions.None);
            var line1String = "";
            if (line1Fields?.Length == 1)
            {
                line1String = line1Fields[0];
            }
            else if (line1Fields?.Length > 1)
            {
                line1String = line1Fields[0] + (string.IsNullOrEmpty(line1Fields[1]) ? "" : "к" + line1Fields[1]);
            }
            // Builds the same house part as ToSearchString, but separates the parts with commas
            // and leaves the street name unabbreviated.
            return string.Format("{0}, {1}, {2}, {3}", Country?.Name, City?.Name, Street?.Name, line1String);
        }
    }  
}
