<?xml version="1.0" encoding="utf-8"?>
<!-- Service report (txml) to the rows CreateExcel reads: one "Service" row per document. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:template match="/certificate">
    <rows>
      <header Worksheet="Service" A="Document" B="Customer" C="Manufacturer" D="Model" E="Serial No" F="Work" />
      <row Worksheet="Service" A="{@id}" B="{customer/@name}" C="{device/@manufacturer}" D="{device/@model}"
           E="{device/@serialNo}" F="{work}" />
    </rows>
  </xsl:template>
</xsl:stylesheet>
